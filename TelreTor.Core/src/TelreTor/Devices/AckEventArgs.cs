/*
 * Plain data holders for acknowledgements from devices: AckEventArgs carries the common arrival
 * time, device serial, model, group, address and display text, and four subclasses add a group
 * quantity, registration identity, an answer, or a pressed button. Only ButtonAckEventArgs and
 * DeviceSummaryStatus hold logic: the button type is parsed from the button ID string, and device
 * statuses compare by serial number alone.
 */
using System;

namespace TelreTor.Devices
{
    /// <summary>
    /// All string fields start as empty strings rather than null, so readers get an empty value for
    /// anything a sender left unset.
    /// </summary>
    public class AckEventArgs
    {
        string _arrivedDateTime = string.Empty;
        string _deviceSerialNumber = string.Empty;
        int _model;
        int _submodel;
        string _group = string.Empty;
        string _address = string.Empty;
        string _displayText = string.Empty;

        public string ArrivedDateTime
        {
            get { return _arrivedDateTime; }
            set { _arrivedDateTime = value; }
        }
        public string DeviceSerialNumber
        {
            get { return _deviceSerialNumber; }
            set { _deviceSerialNumber = value; }
        }
        public int Model
        {
            get { return _model; }
            set { _model = value; }
        }
        public int SubModel
        {
            get { return _submodel; }
            set { _submodel = value; }
        }
        public string Group
        {
            get { return _group; }
            set { _group = value; }
        }
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }
        public string DisplayText
        {
            get { return _displayText; }
            set { _displayText = value; }
        }
    }

    public class GroupAckEventArgs : AckEventArgs
    {
        uint _qty;

        public uint Qty
        {
            get { return _qty; }
            set { _qty = value; }
        }
    }

    public class RegisterAckEventArgs : AckEventArgs
    {
        string _idCard = string.Empty;
        string _gender = string.Empty;
        string _name = string.Empty;

        public string IDCard
        {
            get { return _idCard; }
            set { _idCard = value; }
        }
        public string Gender
        {
            get { return _gender; }
            set { _gender = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }

    public class AnswerAckEventArgs : AckEventArgs
    {
        string _answer = string.Empty;

        public string Answer
        {
            get { return _answer; }
            set { _answer = value; }
        }
    }

	public class ButtonAckEventArgs : AckEventArgs
	{
		/// <summary>
		/// Handled starts false so each new button acknowledgement begins unhandled.
		/// </summary>
		public ButtonAckEventArgs() : base()
		{
			Handled = false;
		}

		string _buttonID = string.Empty;
		public string ButtonID
		{
			get { return _buttonID; }
			set { _buttonID = value; }
		}

        /// <summary>
        /// Maps the button ID to an enum value: a null, empty or non-integer ID gives None;
        /// otherwise the integer is cast, e.g. "3" becomes (TelreTorButtonType)3.
        /// </summary>
        public TelreTorButtonType ButtonType
        {
            get 
            {
                if (string.IsNullOrEmpty(_buttonID) ||
                    !SysLib.Utils.StringUtils.IsInteger(_buttonID))
                    return TelreTorButtonType.None;

                int idx = 0;
                // If the conversion throws after IsInteger passed, idx falls back to 0, which is
                // then cast like any other integer rather than returning None.
                try
                {
                    idx = Convert.ToInt32(_buttonID);
                }
                catch
                {
                    idx = 0;
                }

                try
                {
                    // An enum cast never throws, so an integer with no matching TelreTorButtonType
                    // member is returned as that raw value, not as None.
                    return (TelreTorButtonType) idx;
                }
                catch
                {
                    return TelreTorButtonType.None;
                }
            }
        }

		public bool Handled { get; set; }
	}

	public class DeviceSummaryStatus
	{
		string _serialNumber = string.Empty;
		string _groupName = string.Empty;
		string _status = string.Empty;
		string _phaseNumber = string.Empty;
        bool _success = false;

		/// <summary>
		/// The hash comes from the serial number alone; string.Format turns a null serial into an
		/// empty string, so null and "" hash the same.
		/// </summary>
		public override int GetHashCode()
		{
			string s = string.Format("{0}", SerialNumber);
			return s.GetHashCode();
		}
		/// <summary>
		/// Equality is decided only by matching hash codes, so two statuses with the same serial
		/// number are equal whatever their group, status, phase or success, and any non-null object
		/// with an equal hash also counts as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj != null && obj.GetHashCode() == GetHashCode();
		}

		public string SerialNumber
		{
			get { return _serialNumber; }
			set
			{
				_serialNumber = value;
			}
		}
		public string GroupName
		{
			get { return _groupName; }
			set { _groupName = value; }
		}
		public string Status
		{
			get { return _status; }
			set { _status = value; }
		}
		public string Phase
		{
			get { return _phaseNumber; }
			set { _phaseNumber = value; }
		}
        public bool Success
        {
            get { return _success; }
            set { _success = value; }
        }
	}
}
