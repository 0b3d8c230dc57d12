/*
 * Supplies the multiple choice question module through the IQAServiceManager interface, using one
 * shared object created on first use. Field initializers create the module info, design options,
 * design-time and runtime objects, and the constructor puts the designer, graph, report and
 * statistic views into a QAControls bundle. Each interface property returns the object held in its
 * field.
 */
using System;
using TelreTor.Controls;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace TelreTor.Services
{
	public sealed class StandardModeQAManager : IQAServiceManager, IDisposable
	{
		#region SINGLETON
		private static StandardModeQAManager _instance = null;
		
		/// <summary>
		/// The object is created on the first read that finds the field null, with the lock held
		/// only around construction. Later reads return the stored object without locking.
		/// </summary>
		public static StandardModeQAManager Instance
		{
			get
			{
				if ( _instance == null)
				{
					lock( typeof(StandardModeQAManager) )
					{
						_instance = new StandardModeQAManager();
					}
				}
				return _instance;
			}
		}
		#endregion

		#region Members
		/// <summary>
		/// These are set once here and returned unchanged by Info and Options.
		/// </summary>
		private QAAModuleInfo		_moduleInfo	= new QAAModuleInfo( (short) QAAModuleType.Standard, "Multiple Choice Question", true ); 
		private QADesignOptions		_options	= new QADesignOptions( (int) QAAModuleType.Standard, true, true, true, false, true, true, true, true, true, true, true );
		
		private QAControls							_controls	= null;
		private StandardModeQADesignTime			_designTime	= new StandardModeQADesignTime();
		private StandardModeQARuntime				_runtime	= new StandardModeQARuntime();
		#endregion

		#region Constructor & Destructor
		/// <summary>
		/// Private, so outside code gets the object through Instance. The views are built once for
		/// each manager.
		/// </summary>
		private StandardModeQAManager()
		{
			_controls = new QAControls();
            
			_controls.DesignerControl	= new StandardDesigner();
			_controls.GraphControl		= new BarPieView();
			_controls.ReportControl		= new StandardReportView();
			_controls.StatisticControl	= new StandardStatisticView();
		}

		~StandardModeQAManager()
		{
		}
		#endregion

		#region IDisposable Members

		void IDisposable.Dispose()
		{
		}

		#endregion

		#region IQAServiceManager Members
		void IQAServiceManager.Start()
		{
		}

		void IQAServiceManager.Shutdown()
		{
		}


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
	}
}
