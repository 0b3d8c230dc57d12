/*
 * Carries the outcome of loading an add-in configuration: the file name, the resulting
 * ServiceConfig and a success flag. Config starts null and Success false until a caller sets them.
 */
using SysLib.Configs;

namespace SysLib.Services
{
	public class AddInConfigLoadEventArgs
	{
		private ServiceConfig _config = null;
		private bool _loadSuccess = false;
		private string _configFileName = string.Empty;

		public AddInConfigLoadEventArgs()
		{ }

		~AddInConfigLoadEventArgs()
		{
			_config = null;
		}

		public string ConfigFileName
		{
			get
			{
				return _configFileName;
			}
			set
			{
				_configFileName = value;
			}
		}

		public ServiceConfig Config
		{
			get
			{
				return _config;
			}
			set
			{
				_config = value;
			}
		}

		public bool Success
		{
			get
			{
				return _loadSuccess;
			}
			set
			{
				_loadSuccess = value;
			}
		}
	}
}
