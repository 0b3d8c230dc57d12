using System;
using System.Management;

namespace SysLib.WMI
{
	/// <summary>
	/// Where WMI queries run: a machine's root\cimv2 namespace. The default connection is this
	/// machine with the caller's credentials; a user name (with password) connects to a remote
	/// machine as that user.
	/// </summary>
	public class WMIConnection
	{
		private string _machineName = ".";
		private string _userName = string.Empty;
		private string _password = string.Empty;

		public WMIConnection()
		{
		}

		public WMIConnection(string machineName)
		{
			_machineName = machineName;
		}

		public WMIConnection(string machineName, string userName, string password)
		{
			_machineName = machineName;
			_userName = userName;
			_password = password;
		}

		public string MachineName
		{
			get { return _machineName; }
			set { _machineName = value; }
		}

		public string UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}

		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		internal ManagementScope CreateScope()
		{
			ConnectionOptions options = new ConnectionOptions();
			if (_userName != null && _userName.Length > 0)
			{
				options.Username = _userName;
				options.Password = _password;
			}
			return new ManagementScope(@"\\" + _machineName + @"\root\cimv2", options);
		}
	}
}
