/*
 * Models one device, identified by its serial number, with its group, model, mode, last scan time,
 * error flag and call and acknowledgement counters. Each property setter raises PropertyChanged
 * only when the value really changes, so bound listeners see real edits only. Equality and hashing
 * depend only on the serial number. PropertiesEquals and Clone compare or copy all eight
 * properties, and Clone goes through the setters, so copying raises one change event for each
 * property that differed.
 */
using System;
using System.ComponentModel;
using SysLib.Reflection;

namespace TelreTor.Devices
{
    public class TelreTorDevice : INotifyPropertyChanged
    {
        public const int UNLIMIT = 9999;
        
        private string _group = string.Empty;
        private string _model = string.Empty;
        private string _deviceSerialNumber = string.Empty;
        /// <summary>
        /// Each new device is stamped with the time it was built, so two devices made at different
        /// moments differ in LastScanTime until one is cloned from the other.
        /// </summary>
        private DateTime _lastScanTime = DateTime.Now;
        /// <summary>
        /// Starts at default(EnableMode) until Mode is set.
        /// </summary>
        private EnableMode _mode;

        private Boolean _hasErrors = false;
        private ulong _callCounter = 0;
        private ulong _ackCounter = 0;

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaiseProperyChangedEvent(string propertyName)
        {
            // Does nothing when no handler is attached or the name is blank or whitespace. A null
            // name would throw at Trim.
            if (PropertyChanged != null && propertyName.Trim() != string.Empty)
            {
                DelegateInvoker.Invoke(PropertyChanged, new object[] { this, new PropertyChangedEventArgs(propertyName) });
            }
        }

        public TelreTorDevice()
            : base()
        {

        }

        /// <summary>
        /// Two devices with the same serial number produce the same hash, whatever their other
        /// properties.
        /// </summary>
        public override int GetHashCode()
        {
            return this._deviceSerialNumber.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
          {
                return false;
            }

            // Compares this serial number's hash with whatever obj.GetHashCode returns. Two
            // devices with equal serial numbers therefore count as equal, and other properties are
            // ignored; use PropertiesEquals to compare every property.
            return this.GetHashCode().Equals(obj.GetHashCode());
        }

        public bool PropertiesEquals(TelreTorDevice source)
        {
            if (source == null) { return false; }
            // Counts the properties that differ; for example, a different Model and a higher
            // CallCounter give 2, and the result is false.
            int notSame = 0;

            if (this.Group != source.Group) { notSame++; }
            if (this.DeviceSerialNumber != source.DeviceSerialNumber) { notSame++; }
            if (this.LastScanTime != source.LastScanTime) { notSame++; }
            if (this.Model != source.Model) { notSame++; }
            if (this.Mode != source.Mode) { notSame++; }
            if (this.HasErrors != source.HasErrors) { notSame++; }
            if (this.CallCounter != source.CallCounter) { notSame++; }
            if (this.AckCounter != source.AckCounter) { notSame++; }

        
            return (0 == notSame);
        }

        public void Clone(TelreTorDevice source)
        {
            // A null source leaves this device unchanged and raises no events.
            if (source == null) { return; }
            
            this.Group = source.Group;
            // Copying the serial number changes this object's hash code and equality.
            this.DeviceSerialNumber = source.DeviceSerialNumber;
            this.LastScanTime = source.LastScanTime;
            this.Model = source.Model;
            this.Mode = source.Mode;
            this.HasErrors = source.HasErrors;   
            this.CallCounter = source.CallCounter;
            this.AckCounter = source.AckCounter;
        }

        public string Group
        {
            get { return this._group; }
            set
            {
                if (this._group != value)
                {
                    this._group = value;
                    this.RaiseProperyChangedEvent("Group");
                }
            }
        }

        public string Model
        {
            get { return this._model; }
            set
            {
                if (this._model != value)
                {
                    this._model = value;
                    this.RaiseProperyChangedEvent("Model");
                }
            }
        }

        public string DeviceSerialNumber
        {
            get { return this._deviceSerialNumber; }
            set
            {
                if (this._deviceSerialNumber != value)
                {
                    this._deviceSerialNumber = value;
                    this.RaiseProperyChangedEvent("DeviceSerialNumber");
                }
            }
        }

        public DateTime LastScanTime
        {
            get { return this._lastScanTime; }
            set
            {
                if (this._lastScanTime != value)
                {
                    this._lastScanTime = value;
                    this.RaiseProperyChangedEvent("LastScanTime");
                }
            }
        }

        public EnableMode Mode
        {
            get { return this._mode; }
            set
            {
                if (this._mode != value)
                {
                    this._mode = value;
                    this.RaiseProperyChangedEvent("Mode");
                }
            }
        }

        public Boolean HasErrors
        {
            get { return _hasErrors; }
            set
            {
                if (_hasErrors != value)
                {
                    _hasErrors = value;
                    RaiseProperyChangedEvent("HasErrors");
                }
            }
        }

        public ulong CallCounter
        {
            get { return _callCounter; }
            set
            {
                if (_callCounter != value)
                {
                    _callCounter = value;
                    RaiseProperyChangedEvent("CallCounter");
                }
            }
        }

        public ulong AckCounter
        {
            get { return _ackCounter; }
            set
            {
                if (_ackCounter != value)
                {
                    _ackCounter = value;
                    RaiseProperyChangedEvent("AckCounter");
                }
            }
        }
    }
}
