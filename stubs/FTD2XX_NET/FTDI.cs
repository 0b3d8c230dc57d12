// Stands in for FTD2XX_NET.FTDI, the .NET wrapper of the FTDI D2XX USB driver that drives the
// TelreTor receivers. Only the members FTDIPort and FTDIPortManager call are here.
//
// The devices are files: the folder named by the environment variable TELRETOR_FTDI_DIR holds one
// file "<serial number>.rx" per plugged-in receiver. The bytes in that file are what the receiver
// sends; Read takes them from the front of the file (they are consumed). The bytes the program
// writes to a device are appended to "<serial number>.tx" beside it. Without the variable, or with
// a folder that does not exist, the driver counts as not installed.
using System;
using System.Collections.Generic;
using System.IO;

namespace FTD2XX_NET
{
    /// <summary>
    /// One FTDI device handle.
    /// </summary>
    public class FTDI
    {
        /// <summary>
        /// Environment variable naming the folder whose files are the devices.
        /// </summary>
        public const string DeviceFolderVariable = "TELRETOR_FTDI_DIR";

        private const string ReceiveExtension = ".rx";
        private const string TransmitExtension = ".tx";

        /// <summary>
        /// Status codes returned by the driver calls.
        /// </summary>
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,
            FT_DEVICE_NOT_OPENED_FOR_ERASE,
            FT_DEVICE_NOT_OPENED_FOR_WRITE,
            FT_FAILED_TO_WRITE_DEVICE,
            FT_EEPROM_READ_FAILED,
            FT_EEPROM_WRITE_FAILED,
            FT_EEPROM_ERASE_FAILED,
            FT_EEPROM_NOT_PRESENT,
            FT_EEPROM_NOT_PROGRAMMED,
            FT_INVALID_ARGS,
            FT_OTHER_ERROR
        }

        /// <summary>
        /// Purge masks.
        /// </summary>
        public class FT_PURGE
        {
            public const byte FT_PURGE_RX = 0x01;
            public const byte FT_PURGE_TX = 0x02;
        }

        /// <summary>
        /// One entry of the device list.
        /// </summary>
        public class FT_DEVICE_INFO_NODE
        {
            public UInt32 Flags;
            public UInt32 ID;
            public UInt32 LocId;
            public string SerialNumber;
            public string Description;
        }

        /// <summary>
        /// Thrown by the driver wrapper on a failure it cannot report as a status.
        /// </summary>
        public class FT_EXCEPTION : Exception
        {
            public FT_EXCEPTION() { }
            public FT_EXCEPTION(string message) : base(message) { }
            public FT_EXCEPTION(string message, Exception inner) : base(message, inner) { }
        }

        private static readonly object fileLock = new object();

        private string serialNumber = null;

        private static string DeviceFolder
        {
            get { return Environment.GetEnvironmentVariable(DeviceFolderVariable); }
        }

        private static string[] GetDeviceSerialNumbers()
        {
            string folder = DeviceFolder;
            List<string> serials = new List<string>();
            foreach (string file in Directory.GetFiles(folder, "*" + ReceiveExtension))
            {
                serials.Add(Path.GetFileNameWithoutExtension(file));
            }
            serials.Sort(StringComparer.Ordinal);
            return serials.ToArray();
        }

        private string ReceiveFile
        {
            get { return Path.Combine(DeviceFolder, serialNumber + ReceiveExtension); }
        }

        private string TransmitFile
        {
            get { return Path.Combine(DeviceFolder, serialNumber + TransmitExtension); }
        }

        /// <summary>
        /// True when the device folder is set and exists.
        /// </summary>
        public bool IsDriverInstall
        {
            get
            {
                string folder = DeviceFolder;
                return !string.IsNullOrEmpty(folder) && Directory.Exists(folder);
            }
        }

        /// <summary>
        /// True while a device is open through this handle.
        /// </summary>
        public bool IsOpen
        {
            get { return serialNumber != null; }
        }

        public FT_STATUS GetNumberOfDevices(ref UInt32 devcount)
        {
            if (!IsDriverInstall) throw new FT_EXCEPTION("FTDI driver is not installed.");
            devcount = (UInt32)GetDeviceSerialNumbers().Length;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            if (!IsDriverInstall) throw new FT_EXCEPTION("FTDI driver is not installed.");
            if (devicelist == null) return FT_STATUS.FT_INVALID_PARAMETER;
            string[] serials = GetDeviceSerialNumbers();
            for (int i = 0; i < devicelist.Length && i < serials.Length; i++)
            {
                FT_DEVICE_INFO_NODE node = new FT_DEVICE_INFO_NODE();
                node.ID = (UInt32)i;
                node.LocId = (UInt32)i;
                node.SerialNumber = serials[i];
                node.Description = "TelreTor Receiver";
                devicelist[i] = node;
            }
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            if (!IsDriverInstall) throw new FT_EXCEPTION("FTDI driver is not installed.");
            if (IsOpen) return FT_STATUS.FT_OTHER_ERROR;
            if (string.IsNullOrEmpty(serialnumber)
                || !File.Exists(Path.Combine(DeviceFolder, serialnumber + ReceiveExtension)))
            {
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            }
            serialNumber = serialnumber;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            if (!IsOpen) return FT_STATUS.FT_INVALID_HANDLE;
            serialNumber = null;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Resets the device as if it were unplugged and plugged in again; the handle is closed.
        /// </summary>
        public FT_STATUS CyclePort()
        {
            if (!IsOpen) return FT_STATUS.FT_INVALID_HANDLE;
            serialNumber = null;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetBaudRate(UInt32 BaudRate)
        {
            if (!IsOpen) return FT_STATUS.FT_INVALID_HANDLE;
            return (BaudRate == 0) ? FT_STATUS.FT_INVALID_BAUD_RATE : FT_STATUS.FT_OK;
        }

        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity)
        {
            if (!IsOpen) return FT_STATUS.FT_INVALID_HANDLE;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetFlowControl(UInt16 FlowControl, byte Xon, byte Xoff)
        {
            if (!IsOpen) return FT_STATUS.FT_INVALID_HANDLE;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetTimeouts(UInt32 ReadTimeout, UInt32 WriteTimeout)
        {
            if (!IsOpen) return FT_STATUS.FT_INVALID_HANDLE;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Number of bytes the receiver has sent and that are not read yet. A device file that
        /// went away (device unplugged) gives FT_IO_ERROR.
        /// </summary>
        public FT_STATUS GetRxBytesAvailable(ref UInt32 RxQueue)
        {
            if (!IsOpen) return FT_STATUS.FT_INVALID_HANDLE;
            lock (fileLock)
            {
                FileInfo info = new FileInfo(ReceiveFile);
                if (!info.Exists) return FT_STATUS.FT_IO_ERROR;
                RxQueue = (UInt32)info.Length;
            }
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Takes up to numBytesToRead bytes from the front of the device file.
        /// </summary>
        public FT_STATUS Read(byte[] dataBuffer, UInt32 numBytesToRead, ref UInt32 numBytesRead)
        {
            numBytesRead = 0;
            if (!IsOpen) return FT_STATUS.FT_INVALID_HANDLE;
            if (dataBuffer == null || dataBuffer.Length < numBytesToRead) return FT_STATUS.FT_INVALID_PARAMETER;
            lock (fileLock)
            {
                try
                {
                    using (FileStream fs = new FileStream(ReceiveFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                        byte[] all = new byte[fs.Length];
                        int got = 0;
                        while (got < all.Length)
                        {
                            int n = fs.Read(all, got, all.Length - got);
                            if (n <= 0) break;
                            got += n;
                        }
                        int take = (int)Math.Min((long)numBytesToRead, got);
                        Array.Copy(all, 0, dataBuffer, 0, take);
                        fs.SetLength(0);
                        fs.Write(all, take, got - take);
                        numBytesRead = (UInt32)take;
                    }
                }
                catch (IOException)
                {
                    return FT_STATUS.FT_IO_ERROR;
                }
            }
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Appends the bytes to the device's ".tx" file.
        /// </summary>
        public FT_STATUS Write(byte[] dataBuffer, Int32 numBytesToWrite, ref UInt32 numBytesWritten)
        {
            numBytesWritten = 0;
            if (!IsOpen) return FT_STATUS.FT_INVALID_HANDLE;
            if (dataBuffer == null || numBytesToWrite < 0 || dataBuffer.Length < numBytesToWrite) return FT_STATUS.FT_INVALID_PARAMETER;
            lock (fileLock)
            {
                if (!File.Exists(ReceiveFile)) return FT_STATUS.FT_IO_ERROR;
                try
                {
                    using (FileStream fs = new FileStream(TransmitFile, FileMode.Append, FileAccess.Write, FileShare.Read))
                    {
                        fs.Write(dataBuffer, 0, numBytesToWrite);
                    }
                }
                catch (IOException)
                {
                    return FT_STATUS.FT_IO_ERROR;
                }
            }
            numBytesWritten = (UInt32)numBytesToWrite;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Purging RX drops the bytes the receiver sent that are not read yet; TX writes are never
        /// held back, so there is nothing to purge there.
        /// </summary>
        public FT_STATUS Purge(UInt32 purgemask)
        {
            if (!IsOpen) return FT_STATUS.FT_INVALID_HANDLE;
            if ((purgemask & FT_PURGE.FT_PURGE_RX) != 0)
            {
                lock (fileLock)
                {
                    try
                    {
                        if (!File.Exists(ReceiveFile)) return FT_STATUS.FT_IO_ERROR;
                        using (FileStream fs = new FileStream(ReceiveFile, FileMode.Open, FileAccess.Write, FileShare.None))
                        {
                            fs.SetLength(0);
                        }
                    }
                    catch (IOException)
                    {
                        return FT_STATUS.FT_IO_ERROR;
                    }
                }
            }
            return FT_STATUS.FT_OK;
        }
    }
}
