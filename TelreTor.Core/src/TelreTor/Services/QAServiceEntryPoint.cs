/*
 * Loads a QA service from a library file and obtains its manager. Init builds a ServiceDescriptor
 * for the file once, asks the loaded service for an IQAServiceFactory, and records Success or
 * Failed in Status. Dispose releases the manager before the descriptor and clears both, and the
 * finalizer calls the same Dispose.
 */
using System;
using System.IO;

using SysLib.Services;
namespace TelreTor.Services
{
	/// <summary>
	/// Defines a TelreTor QA Service Entry Point Object.
	/// </summary>
	public class QAServiceEntryPoint : IDisposable
	{
		private QAServiceStatus _status;
		private ServiceDescriptor _descriptor;
		private IQAServiceManager _manager = null;
		private string _dllFileName = String.Empty;
		#region Constructor
		public QAServiceEntryPoint(string dllFileName)
		{
			_dllFileName = dllFileName;
		}
		#endregion
		#region Destructor
		~QAServiceEntryPoint()
		{
			// Dispose does not suppress finalization, so this also runs after an explicit Dispose,
			// where the null checks make the second pass do nothing.
			this.Dispose();
		}
		#endregion
		#region Dispose
		public void Dispose()
		{
			if (_manager != null)
			{
				_manager.Dispose();
			}
			_manager = null;
			if (_descriptor != null)
			{
				_descriptor.Dispose();
			}
			_descriptor = null;
		}
		#endregion
		#region Init
		public void Init()
		{
			if (_dllFileName == String.Empty||
				File.Exists(_dllFileName) == false)
			{
				// Execution continues after this: the descriptor is still built, and the branches
				// below set the final status.
				_status = QAServiceStatus.Failed;
			}
			// Descriptor and manager are each created at most once, so calling Init again after
			// success leaves the manager and status as they were.
			if (_descriptor == null)
			{
				_descriptor = new ServiceDescriptor();
				_descriptor.RootDirectoryName = SysLib.IO.Paths.Assemblies.ApplicationDirectory;
				// For a path such as plugins\Foo.dll the service name becomes Foo.dll.
				_descriptor.ServiceName = Path.GetFileName(_dllFileName);
				_descriptor.Library.FileName = _dllFileName;
				_descriptor.InitService();
			}
			// A manager is created only when the library loaded and its service entry is an
			// IQAServiceFactory; every other case without a manager ends with Status set to Failed.
			if (_manager == null && 
				_descriptor != null && 
				_descriptor.LoadStatus == LibraryStatus.Loaded)
			{
                IServiceEntry service = _descriptor.GetService();
				if (service != null && 
                    service is IQAServiceFactory)
				{
					IQAServiceFactory factory = service as IQAServiceFactory;
					_manager = factory.Create();
					_status = ((_manager != null) ? QAServiceStatus.Success : QAServiceStatus.Failed);
				}
				else
				{
					_status = QAServiceStatus.Failed;
				}
            }
			else if (_manager == null)
			{
				_status = QAServiceStatus.Failed;
				_manager = null;
			}
		}
		#endregion
		#region Properties
		public QAServiceStatus Status
		{
			get	{ return _status; }
		}
		public ServiceDescriptor Descriptor
		{
			get { return _descriptor; }
		}
		public IQAServiceManager Manager
		{
			get { return _manager; }
		}
		public string FileName
		{
			get	{ return _dllFileName; }
		}
		#endregion
	}
}
