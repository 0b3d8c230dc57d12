/*
 * Keeps a process-wide list of FTDIDevice objects built from the ports that FTDIPortManager
 * reports. Ports are grouped into devices by the first eight characters of their serial number.
 * Scan stamps a time and has the port manager scan, then SyncDevices merges the ports into a copy
 * of the list, stamps the matching devices and drops those left with an older stamp. The command
 * methods each copy the list under a lock on this instance and forward one call to each device, so
 * the device calls run outside the lock. While RescanDevices cycles ports, the _onRescan flag
 * makes most methods return early and makes Devices return null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SysLib.Reflection;
using SysLib.Utils;

namespace SysLib.Hardwares.FTDI
{
    public class FTDIDeviceManager
    {
        private static FTDIDeviceManager _instance;
        /// <summary>
        /// Time of the current scan pass; at the end of SyncDevices, devices whose LastScanTime is
        /// earlier than this are treated as gone.
        /// </summary>
        private DateTime _lastScanTime = DateTime.Now;
        /// <summary>
        /// Set for the length of Scan so a second call made meanwhile returns at once; ResetScan
        /// clears it.
        /// </summary>
        private bool _scanning = false;
        private List<FTDIDevice> _devices = new List<FTDIDevice>();
        /// <summary>
        /// True while RescanDevices cycles ports; most methods check it and do nothing or return an
        /// empty result.
        /// </summary>
        private bool _onRescan = false;
        /// <summary>
        /// Password pushed to each device on every sync; starts at 1 and changes only through
        /// SetPassword with a parsable integer.
        /// </summary>
        private int iLastPwd = 1;
        /// <summary>
        /// One-shot flag passed to the devices' SetPassword on the next sync, then cleared.
        /// </summary>
        private bool _forceOverwritePassword = false;

        public static FTDIDeviceManager Instance
        {
            get
            {
                if (_instance == null) 
                {
                    lock (typeof(FTDIDeviceManager)) 
                    {
                        _instance = new FTDIDeviceManager();
                    }
                }
                return _instance;
            }
        }

        public event EventHandler BeginScanning;
        public event EventHandler FinishedScanning;

        private FTDIDeviceManager()
        {
        }
        ~FTDIDeviceManager()
        {
            ClearDevices();
            _devices = null;
        }

        /// <summary>
        /// Releases and closes each known device, then empties the list; SyncDevices calls it when
        /// the port manager reports no ports. It does nothing during a rescan.
        /// </summary>
        private void ClearDevices()
        {
            if (_onRescan)
            {
                return;
            }
            if (_devices != null)
            {
                FTDIDevice[] list_devices = null;
                // The copy is taken under the lock so Release and ClosePorts run without holding
                // it.
                lock (this)
                {
                    list_devices = _devices.ToArray();
                }
                foreach (FTDIDevice device in list_devices)
                {
                    device.Release();
                    device.ClosePorts();
                }
                lock (this)
                {
                    _devices.Clear();
                }
            }
        }

        /// <summary>
        /// Rebuilds the device list from the port manager's current ports. It is skipped during a
        /// rescan or while the port manager is busy, and the list then stays as it was.
        /// </summary>
        private void SyncDevices()
        {
            if (_onRescan)
            {
                return;
            }
            if (FTDIPortManager.Instance.IsBusy)
            {
                return;
            }

            if (_devices == null)
            {
                lock (this)
                {
                    _devices = new List<FTDIDevice>();
                }
            }
            FTDIPort[] ports = null;

            ports = FTDIPortManager.Instance.Ports.ToArray();

            // No ports at all means every device is gone, so the whole list is cleared rather than
            // expired one by one.
            if (ports == null || ports.Length == 0)
            {
                ClearDevices();
                return;
            }

            FTDIDevice device = null;

            FTDIDevice[] list_devices = null;
            lock (this)
            {
                list_devices = _devices.ToArray();
            }

            // Works on a copy, so _devices keeps its old contents until the final swap under the
            // lock.
            List<FTDIDevice> final_devices = new List<FTDIDevice>(list_devices);
            List<FTDIPort> port_list = new List<FTDIPort>(ports);
            foreach (FTDIPort port in port_list)
            {
                // A port with an empty serial cannot be assigned to a device and is skipped.
                if (port.PortSerialNumber == string.Empty)
                {
                    continue;
                }
                // Example: ports "ABCDEFGHA" and "ABCDEFGHB" both truncate to "ABCDEFGH" and land
                // in the same device; a serial of eight characters or fewer is used whole.
                string sNumber = port.PortSerialNumber.Length > 8 ? port.PortSerialNumber.Substring(0, 8) : port.PortSerialNumber;
                // A fresh device carrying only the serial number serves as the lookup key, so
                // finding an existing entry relies on FTDIDevice equality matching it.
                device = new FTDIDevice();
                device.DeviceSerialNumber = sNumber;
                int index = final_devices.IndexOf(device);
                if (index == -1)
                {
                    final_devices.Add(device);
                    index = final_devices.IndexOf(device);
                }
                if (index != -1)
                {
                    FTDIDevice finaldevice = final_devices[index];
                    finaldevice.Add(port);
                    // Stamps the device with this pass's time so the expiry step below keeps it.
                    finaldevice.UpdateScanTime(_lastScanTime);
                }
            }
            if (port_list != null)
            {
                port_list.Clear();
            }
            port_list = null;

            List<FTDIDevice> expired = new List<FTDIDevice>();
            foreach (FTDIDevice d in final_devices)
            {
                // Devices that received no port in this pass were not given to UpdateScanTime; if
                // their stamp is older than this pass they are released, closed and dropped.
                if (d.LastScanTime < _lastScanTime)
                {
                    expired.Add(d);
                }
            }
            foreach (FTDIDevice d in expired)
            {
                if (d != null)
                {
                    d.Release();
                    d.ClosePorts();
                    final_devices.Remove(d);
                }
            }
            expired.Clear();
            expired = null;
            if (_devices != null)
            {
                foreach (FTDIDevice d in final_devices)
                {
                    // Each surviving device gets the current password; the force flag applies to
                    // this one sync and is reset afterwards.
                    d.SetPassword(iLastPwd.ToString(), _forceOverwritePassword);
                }
                _forceOverwritePassword = false;
                lock (this)
                {
                    // Clear and AddRange run under the same lock that readers use for copying, so
                    // a reader never copies a half-built list.
                    _devices.Clear();
                    _devices.AddRange(final_devices.ToArray());
                }
            }
        }

        /// <summary>
        /// The time stamp is set before FTDIPortManager.Scan, so devices stamped during SyncDevices
        /// compare equal to it rather than older. The method returns at once if a rescan or another
        /// scan is in progress.
        /// </summary>
        public void Scan()
        {
            if (_onRescan)
            {
                return;
            }
            if (_scanning)
            {
                return;
            }
            _scanning = true;
            if (BeginScanning != null)
            {
                // Events are raised through DelegateInvoker with this manager as sender and empty
                // arguments.
                DelegateInvoker.Invoke(BeginScanning, new object[] { this, EventArgs.Empty });
            }

            DateTime now = DateTime.Now;
            _lastScanTime = now;
            FTDIPortManager.Instance.Scan();
            FTDIPortManager.Instance.ResetScan();
            SyncDevices();
            if (FinishedScanning != null)
            {
                DelegateInvoker.Invoke(FinishedScanning, new object[] { this, EventArgs.Empty });
            }
            _scanning = false;
        }

        /// <summary>
        /// Clears the in-progress flag here and in the port manager so the next Scan is not
        /// refused.
        /// </summary>
        public void ResetScan()
        {
            _scanning = false;
            FTDIPortManager.Instance.ResetScan();
        }

        /// <summary>
        /// Forwards to each non-null device from a copy of the list; skipped during a rescan or
        /// when the list is empty.
        /// </summary>
        public void EnableRegister()
        {
            if (_onRescan)
            {
                return;
            }
            if (_devices != null && _devices.Count > 0)
            {
                FTDIDevice[] list_devices = null;
                lock (this)
                {
                    list_devices = _devices.ToArray();
                }
                foreach (FTDIDevice device in list_devices)
                {
                    if (device != null)
                    {
                        device.EnableRegister();
                    }
                }
            }
        }

        /// <summary>
        /// Same copy-and-forward pattern as EnableRegister, calling EnableAll on each device.
        /// </summary>
        public void EnableAll()
        {
            if (_onRescan)
            {
                return;
            }
            if (_devices != null && _devices.Count > 0)
            {
                FTDIDevice[] list_devices = null;
                lock (this)
                {
                    list_devices = _devices.ToArray();
                }
                foreach (FTDIDevice device in list_devices)
                {
                    if (device != null)
                    {
                        device.EnableAll();
                    }
                }
            }
        }

        public void DisableAll()
        {
            if (_onRescan)
            {
                return;
            }
            if (_devices != null)
            {
                FTDIDevice[] list_devices = null;
                lock (this)
                {
                    list_devices = _devices.ToArray();
                }
                foreach (FTDIDevice device in list_devices)
                {
                    device.DisableAll();
                }
            }
        }

        public void Read()
        {
            if (_onRescan)
            {
                return;
            }
            if (_devices != null && _devices.Count > 0)
            {
                FTDIDevice[] list_devices = null;
                lock (this)
                {
                    list_devices = _devices.ToArray();
                }
                foreach (FTDIDevice device in list_devices)
                {
                    if (device != null)
                    {
                        device.Read();
                    }
                }
            }
        }

        /// <summary>
        /// Concatenates each device's packages in list order. It returns an empty array during a
        /// rescan, and devices that return null or nothing add no entries.
        /// </summary>
        public FTDIPackage[] GetPackages()
        {
            List<FTDIPackage> packages = new List<FTDIPackage>();
            if (_onRescan)
            {
                return packages.ToArray();
            }
            FTDIPackage[] pkgs = null;
            FTDIDevice[] list_devices = null;
            lock (this)
            {
                list_devices = _devices.ToArray();
            }
            foreach (FTDIDevice device in list_devices)
            {
                if (device != null)
                {
                    pkgs = device.GetPackages();
                    if (pkgs != null && pkgs.Length > 0)
                    {
                        packages.AddRange(pkgs);
                    }
                }
            }
            return packages.ToArray();
        }

        public void ClosePorts()
        {
            if (_onRescan)
            {
                return;
            }
            if (_devices != null)
            {
                FTDIDevice[] list_devices = null;
                lock (this)
                {
                    list_devices = _devices.ToArray();
                }
                foreach (FTDIDevice device in list_devices)
                {
                    device.ClosePorts();
                }
            }
        }

        /// <summary>
        /// Ports are closed before _onRescan is set, because ClosePorts returns early while the
        /// flag is on. Each device then cycles its ports, and the method blocks in
        /// ApplicationManager.Wait(1000) before clearing the flag, so scans and commands in that
        /// window are ignored.
        /// </summary>
        public void RescanDevices()
        {
            if (_onRescan)
            {
                return;
            }
            // close all scan ports
            ClosePorts();

            _onRescan = true;
            if (_devices != null)
            {
                FTDIDevice[] list_devices = null;
                lock (this)
                {
                    list_devices = _devices.ToArray();
                }
                foreach (FTDIDevice device in list_devices)
                {
                    device.CyclePorts();
                }
            }
            ApplicationManager.Wait(1000);
            _onRescan = false;
        }

        /// <summary>
        /// Accepts only a string that StringUtils.IsInteger approves and Convert.ToInt32 can parse;
        /// anything else, including a parsed value of -1, leaves the previous password. The new
        /// value takes effect at the next SyncDevices.
        /// </summary>
        public void SetPassword(string password, bool force)
        {
            int check = -1;
            if (StringUtils.IsInteger(password))
            {
                try
                {
                    check = Convert.ToInt32(password);
                }
                catch
                {
                    check = -1;
                }
            }
            if (check == -1)
            {
                return;
            }
            iLastPwd = check;
            _forceOverwritePassword = force;
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so callers see changes made by later
        /// syncs; the getter returns null during a rescan.
        /// </summary>
        public List<FTDIDevice> Devices
        {
            get
            {
                if (_onRescan)
                {
                    return null;
                }
                return _devices;
            }
        }

        public bool IsRescanning
        {
            get
            {
                return _onRescan;
            }
        }
    }
}
