/*
 * Loads an add-in assembly through ManagedLibraryInfo, then creates and initializes the first type
 * in it that implements IServiceEntry. Two fields track progress: _loadstatus for the library
 * (None, Loaded, Failed) and _status for the instance (Unloaded, Loaded, Failed). GetService calls
 * InitService lazily when no instance exists and status is Unloaded. ReleaseService disposes the
 * instance and resets status to Unloaded, so the next GetService builds a new instance from the
 * already loaded library.
 */
using System;
using System.Xml.Serialization;
using SysLib.Configs;
using SysLib;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.ComponentModel.Design;

namespace SysLib.Services
{
	/// <summary>
	/// Determine a service.
	/// </summary>
	[Serializable()]
	public sealed class ServiceDescriptor : IDisposable
	{
		/// <summary>
		/// Each instance hooks the domain-wide AssemblyResolve event so that dependencies of the
		/// add-in assembly are resolved through this descriptor's library. The handler is removed
		/// in Dispose or the finalizer.
		/// </summary>
		public ServiceDescriptor()
		{
			_rootDirectoryName = string.Empty;
			_serviceName = string.Empty;

			_currentAssem = new ManagedLibraryInfo();
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
		}

		~ServiceDescriptor()
		{
			// A new delegate with the same target and method compares equal, so this removes the
			// handler added in the constructor; removing one that is already gone does nothing.
			AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);

			Dispose();

			_currentAssem = null;
		}

		#region IDisposable Members

		public void Dispose()
		{
			AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);

			ReleaseService();

			if (_currentAssem != null)
			{
				_currentAssem.Dispose();
			}
		}

		#endregion

		private System.Reflection.Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
		{
			if (_currentAssem == null)
			{
				return null;
			}

			// Resolution is handed to the library object; a null return lets other handlers or the
			// default failure apply.
			return _currentAssem.Resolve(args);
		}

		private bool IsValid()
		{
			// Both the root directory and the service name must be non-blank; whitespace-only
			// values count as blank.
			if (RootDirectoryName.Trim() == string.Empty)
			{
				DebugManager.Instance.Info("No root directory assigned.", this.GetType(), MethodInfo.GetCurrentMethod());
				return false;
			}

			if (ServiceName.Trim() == string.Empty)
			{
				DebugManager.Instance.Info("No service name assigned.", this.GetType(), MethodInfo.GetCurrentMethod());
				return false;
			}

			return true;
		}

		public void InitService()
		{
			if (!IsValid())
			{
				// Library status goes back to None, so a later call made once the names are set
				// will attempt the load again; _status is left as it was.
				_loadstatus = LibraryStatus.None;
				_serviceInst = null;
				_targetServiceType = null;

				return;
			}

			if (_currentAssem == null)
			{
				lock (this)
				{
					_currentAssem = new ManagedLibraryInfo();
				}
			}

			if (_currentAssem == null)
			{
				return;
			}

			// The load is attempted only while status is None; once it is Failed, later calls skip
			// this block and go straight to the failure branch below.
			if (_loadstatus == LibraryStatus.None && !_currentAssem.Loaded)
			{
				_currentAssem.RelativePath = this.RootDirectoryName;
				_currentAssem.LoadLibrary();

				if (!_currentAssem.Loaded)
				{
					_loadstatus = LibraryStatus.Failed;
				}
				else
				{
					_loadstatus = LibraryStatus.Loaded;
				}
			}

			// Any library status other than Loaded marks the service Failed and drops any instance
			// it had.
			if (_loadstatus != LibraryStatus.Loaded)
			{
				_status = ServiceStatus.Failed;

				if (_serviceInst != null)
				{
					_serviceInst.Dispose();
				}
				_serviceInst = null;
				_targetServiceType = null;
			}

			// An instance is built only when the library is loaded, none exists yet and status is
			// Unloaded; after Loaded or Failed nothing happens here until ReleaseService resets
			// status.
			if (_loadstatus == LibraryStatus.Loaded && _serviceInst == null && _status == ServiceStatus.Unloaded)
			{
				_targetServiceType = null;
				if (_currentAssem != null && _currentAssem.CurrentAssembly != null)
				{
					System.Type serviceInterface = typeof(IServiceEntry);
					Type[] types = _currentAssem.CurrentAssembly.GetTypes();
					foreach (Type t in types)
					{
						// GetInterface matches by name, so the equality check keeps only the exact
						// IServiceEntry type; the first matching type in GetTypes order wins.
						Type ti = t.GetInterface(serviceInterface.FullName);

						if (ti != null && ti == serviceInterface)
						{
							_targetServiceType = t;
							break;
						}
					}
				}

				if (_targetServiceType != null)
				{
					_serviceInst = (IServiceEntry)System.Activator.CreateInstance(_targetServiceType);

					if (_serviceInst != null)
					{
						try
						{
							_serviceInst.Init();
							_status = ServiceStatus.Loaded;
						}
						catch (Exception e)
						{
							// Init errors are reported with ExceptionMode.Ignore and not rethrown;
							// the partly built instance is disposed and any error from that
							// Dispose is swallowed.
							ExceptionManager.Instance.Report("Service init error : " + _targetServiceType.FullName, e,
								ExceptionMode.Ignore, this.GetType(), MethodInfo.GetCurrentMethod());

							_status = ServiceStatus.Failed;

							if (_serviceInst != null)
							{
								try
								{
									_serviceInst.Dispose();
								}
								catch { }
							}

							_serviceInst = null;
							_targetServiceType = null;
						}
					}
				}
			}
		}

		public void ReleaseService()
		{
			// Dispose runs only for an existing instance whose status is not Unloaded; its
			// exceptions are reported and ignored so the reset below always happens.
			if (_serviceInst != null && _status != ServiceStatus.Unloaded)
			{
				try
				{
					_serviceInst.Dispose();
				}
				catch (Exception exc)
				{
					ExceptionManager.Instance.Report("Service release error.", exc, 
						ExceptionMode.Ignore, this.GetType(), MethodInfo.GetCurrentMethod());
				}

				// After disposal the instance's finalizer is suppressed, and a forced collection
				// plus a wait lets other pending finalizers finish before the method returns.
				GC.Collect();

				GC.SuppressFinalize(_serviceInst);
				GC.WaitForPendingFinalizers();
			}

			// Every call ends with status Unloaded and no instance, which lets GetService create a
			// fresh one on its next call.
			_status = ServiceStatus.Unloaded;
			_serviceInst = null;
			_targetServiceType = null;
		}

		public IServiceEntry GetService()
		{
			// Returns null when initialization failed; a Failed status blocks retries until
			// ReleaseService is called.
			if (_serviceInst == null && _status == ServiceStatus.Unloaded)
			{
				InitService();
			}

			return _serviceInst as IServiceEntry;
		}

		private string _rootDirectoryName;
		[Description("Gets or sets the Descriptor Directory Name.")]
		[Browsable(false)]
		[Category("Services")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore()]
		public string RootDirectoryName
		{
			get
			{
				return _rootDirectoryName;
			}
			set
			{
				_rootDirectoryName = value;
			}
		}

		private string _serviceName;
		[Description("Gets or sets the service's name.")]
		[Category("Services")]
		[XmlAttribute()]
		public string ServiceName
		{
			get
			{
				return _serviceName;
			}
			set
			{
				_serviceName = value;
			}
		}

		private ManagedLibraryInfo _currentAssem;
		[Category("Services")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Gets or sets the assembly file's name in relative paths.")]
		public ManagedLibraryInfo Library
		{
			// Both accessors replace null with a new ManagedLibraryInfo, so Library never returns
			// null.
			get
			{
				if (_currentAssem == null)
				{
					lock (this)
					{
						_currentAssem = new ManagedLibraryInfo();
					}
				}
				return _currentAssem;
			}
			set
			{
				_currentAssem = value;

				if (_currentAssem == null)
				{
					lock (this)
					{
						_currentAssem = new ManagedLibraryInfo();
					}
				}
			}
		}

		private LibraryStatus _loadstatus = LibraryStatus.None;
		/// <summary>
		/// Get service loaded status.
		/// </summary>
		public LibraryStatus LoadStatus
		{
			get
			{
				return this._loadstatus;
			}
		}

		private ServiceStatus _status = ServiceStatus.Unloaded;
		/// <summary>
		/// Get service load/init status.
		/// </summary>
		public ServiceStatus Status
		{
			get
			{
				return this._status;
			}
		}

		private IServiceEntry _serviceInst = null;
		private System.Type _targetServiceType = null;

		/// <summary>
		/// Return true if the service instanced.
		/// </summary>
		public bool HasInstance
		{
			get
			{
				return _serviceInst != null;
			}
		}
	}
}
