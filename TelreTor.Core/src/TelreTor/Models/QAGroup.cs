/*
 * QAGroup keeps a named list of devices, found by serial number without regard to case, and
 * derives one error flag for the whole group from them. The list is guarded by locking on the
 * instance. A caller sets LastUpdate through the internal setter, then calls UpdateDevice for each
 * reported serial, which adds unknown serials and stamps every touched device with that group
 * time. RemoveDevices can then drop the devices whose stamp is older than a cutoff. DeviceError
 * recomputes the flag from a snapshot at most once per check interval, and Visible reports false
 * while that flag is set.
 */
namespace TelreTor.Models
{
    using System;
    using System.Collections.Generic;

    public class QAGroup
    {
        private bool _isError            = false;

        private bool _onVerify           = false;

        /// <summary>
        /// Recreates the backing list if it has been set to null, as the finalizer does; otherwise
        /// it returns the list created with the field.
        /// </summary>
        private List<QAGroupDevice> _devices {
            get
            {
                if (this.__devices == null)
                {
                    lock (this)
                    {
                        this.__devices = new List<QAGroupDevice>();
                    }
                }
            
                return this.__devices;
            }
        }

        private string _groupName        = string.Empty;

        private bool _visible            = true;

        /// <summary>
        /// Starting at construction time means a DeviceError read within the first interval returns
        /// the initial false without scanning.
        /// </summary>
        private DateTime _lastCheckError = DateTime.Now;

        /// <summary>
        /// Minimum time in milliseconds between two scans in VerifyDevices.
        /// </summary>
        private Int32 _checkInterval     = 1000;

        private DateTime _lastUpdated    = DateTime.Now;

        private List<QAGroupDevice> __devices = new List<QAGroupDevice>();

        private QAGroup() { }

        public QAGroup(string groupName) 
            : this()
        {
            this._groupName = groupName;
        }

        ~QAGroup()
        {
            this.Clear();
            this.__devices = null;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            
            // Equality depends only on hash codes, so two groups with the same GroupName compare
            // equal.
            return (this.GetHashCode() == obj.GetHashCode());
        }

        public override int GetHashCode()
        {
            // Formatting turns a null GroupName into an empty string, so hashing does not throw.
            string s = string.Format("{0}", this.GroupName);
            return s.GetHashCode();
        }

        private void VerifyDevices()
        {
            // Stops a second scan from starting while one is still running.
            if (this._onVerify)
            {
                return;
            }

            // Example: if the last check was at t, a read at t+600 ms gets the cached flag, while
            // a read at t+1200 ms rescans.
            double period = (DateTime.Now - this._lastCheckError).TotalMilliseconds;
            if (period < this._checkInterval)
            {
                return;
            }

            this._onVerify = true;
            // Scans a snapshot so no lock is held during the loop. The first faulty device ends
            // the loop, and an empty group yields false.
            QAGroupDevice[] devices = this.ToArray();
            bool isError = false;
            if (devices != null && 
                devices.Length > 0)
            {
                foreach (QAGroupDevice device in devices)
                {
                    if (device.DeviceError)
                    {
                        isError = true;
                        break;
                    }
                }
            }

            this._isError = isError;
            this._lastCheckError = DateTime.Now;
            this._onVerify = false;
        }

        public QAGroupDevice Find(string serialNumber)
        {
            QAGroupDevice result = null;
            lock (this)
            {
                result = this._devices.Find(delegate(QAGroupDevice value)
                {
                    return (string.Compare(value.SerialNumber, serialNumber, true) == 0);
                });
            }
            
            return result;
        }
        
        /// <summary>
        /// Returns true when the serial was newly added or its error state changed. A new healthy
        /// serial gives true; a known device reported in the same state gives false.
        /// </summary>
        public bool UpdateDevice(string serialNumber, bool isError)
        {
            int iCount = 0;

            QAGroupDevice device = this.Find(serialNumber);
            if (device == null)
            {
                device = new QAGroupDevice(this.GroupName, serialNumber);
                
                lock (this)
                {
                    this._devices.Add(device);
                }
                
                iCount++;
            }
            
            if (device != null)
            {
                if (device.DeviceError != isError)
                {
                    device.DeviceError = isError;
                    iCount++;
                }

                // The device takes the group's LastUpdate rather than the current time, so
                // RemoveDevices keeps it for any cutoff at or before that value.
                device.LastUpdate = this.LastUpdate;
            }
            
            return (iCount > 0);
        }

        /// <summary>
        /// Collects devices stamped strictly before the cutoff from a snapshot, then removes them
        /// under the lock and returns how many were removed.
        /// </summary>
        public int RemoveDevices(DateTime lastUpdate)
        {
            int iCount = 0;

            QAGroupDevice[] devices = this.ToArray();
            List<QAGroupDevice> removed = new List<QAGroupDevice>();
            foreach (QAGroupDevice device in devices)
            {
                if (device.LastUpdate < lastUpdate)
                {
                    removed.Add(device);
                }
            }
            
            iCount = removed.Count;
            if (iCount > 0)
            {
                lock (this)
                {
                    foreach (QAGroupDevice device in removed)
                    {
                        this._devices.Remove(device);
                    }
                }
            }
            
            return iCount;
        }

        public void Clear()
        {
            lock (this)
            {
                this._devices.Clear();
            }
        }

        public QAGroupDevice[] ToArray()
        {
            QAGroupDevice[] result = null;
            lock (this)
            {
                result = this._devices.ToArray();
            }

            return result;
        }
        
        public string GroupName
        {
            get { return this._groupName; }
        }

        /// <summary>
        /// Hands internal callers the live list itself, not a locked copy.
        /// </summary>
        internal List<QAGroupDevice> Devices
        {
            get { return this._devices; }
        }

        public bool DeviceError
        {
            get 
            {
                this.VerifyDevices();
                return this._isError; 
            }
        }

        public bool Visible
        {
            get 
            {
                // Reading Visible runs VerifyDevices through DeviceError, which may trigger a
                // scan.
                if (this.DeviceError)
                {
                    return false;
                }

                return this._visible; 
            }
            set 
            {
                if (this._visible != value)
                {
                    this._visible = value;
                }
            }
        }

        public DateTime LastUpdate
        {
            get { return this._lastUpdated; }
            internal set 
            { 
                this._lastUpdated = value; 
            }
        }
    }
}
