/*
 * Provides one lazily created manager that hands out, through explicitly implemented
 * IQAServiceManager members, a module info, design options, a control set, and design-time and
 * runtime objects, all built once. The constructor fills a QAControls with designer, graph, report
 * and statistic views. The other members are created by field initializers. Because the members
 * are implemented explicitly, callers reach them only through the interface.
 */
using System;

using TelreTor.Controls;

namespace TelreTor.Services
{
	public sealed class PiorityModeQAManager : IQAServiceManager, IDisposable
	{
		private static PiorityModeQAManager _instance = null;

		/// <summary>
		/// Private, so Instance is the only way to create the object; it runs after the field
		/// initializers, so it replaces the null in _controls.
		/// </summary>
		private PiorityModeQAManager()
		{
			_controls = new QAControls ();
			_controls.DesignerControl = new PiorityDesigner ();
			_controls.GraphControl = new XYGraphView ();
			_controls.ReportControl = new PiorityReportView ();
			_controls.StatisticControl = new PiorityStatisticView ();
		}

		#region Properties

		/// <summary>
		/// Gets the QA Manager instance.
		/// </summary>
		/// <value>An instance of the QA Manager.</value>
		public static PiorityModeQAManager Instance 
		{
			get 
			{
				// The unlocked check skips the lock once the instance exists; the second check
				// inside the lock stops two threads that both saw null from each creating one.
				if (_instance == null)	
				{	
					lock(typeof(PiorityModeQAManager))	
					{
						if (_instance == null)
							_instance = new PiorityModeQAManager();
					}	
				}
				return _instance; 
			}
		}

		#endregion

		#region Destructor

		~PiorityModeQAManager ()
		{}

		#endregion	

		#region private methods
		private void ShowWindow(WindowType windowType)
		{
			if (!WindowService.Instance.IsVisible (windowType))
				WindowService.Instance.ShowWindow (windowType);
		}
		private void HideWindow(WindowType windowType)
		{
			if (WindowService.Instance.IsVisible (windowType))
				WindowService.Instance.HideWindow (windowType);
		}
		#endregion

		#region IDisposable Members
		void IDisposable.Dispose ()
		{}
		#endregion
	
		#region IQAServiceManager Members

		void IQAServiceManager.Start ()
		{}
		
		void IQAServiceManager.Shutdown ()
		{}
		
		#region Properties

		QAAModuleInfo IQAServiceManager.Info
		{
			get
			{
				return _moduleInfo;
			}
		}

		QADesignOptions IQAServiceManager.Options
		{
			get
			{
				return _options;
			}
		}

		/// <summary>
		/// Returns the same QAControls object on every call, so all callers share its views.
		/// </summary>
		QAControls IQAServiceManager.Controls
		{
			get
			{
				return _controls;
			}
		}

		QADesignTime IQAServiceManager.DesignTime
		{
			get
			{
				return _designTime;
			}
		}

		QARuntime IQAServiceManager.Runtime
		{
			get
			{
				return _runtime;
			}
		}

		#endregion	

		#endregion	
		#region instance variables	
		private QAAModuleInfo _moduleInfo = new QAAModuleInfo (3, "2D Question");
		private QADesignOptions _options = new QADesignOptions (QATypeEnum.DesignStudy, true, false, false,false,false, false,true,true,true,true,true);
		private QAControls _controls = null;
		private PiorityModeQADesignTime _designTime = new PiorityModeQADesignTime ();
		private PiorityModeQARuntime _runtime = new PiorityModeQARuntime ();
		#endregion
	}
}
