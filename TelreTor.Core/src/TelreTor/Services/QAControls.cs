/*
 * Holds four controls a service exposes: a designer-settings control typed as
 * QADesignerSettingControl, and graph, report and statistic controls typed only as Control, each a
 * plain get/set slot.
 */
using System.Windows.Forms;

using TelreTor.Controls;
namespace TelreTor.Services
{
	/// <summary>
	/// Defines a collection of TelreTor Controls available from within
	/// a TelreTor Service.
	/// </summary>
	public class QAControls
	{
		/// <summary>
		/// Stays null until a caller assigns it; nothing here creates or disposes any of the four
		/// controls.
		/// </summary>
		private QADesignerSettingControl _designerControl;
		private Control _graphControl;
		private Control _reportControl;
		private Control _statisticControl;
		#region Constructor
		public QAControls()
		{ }
		#endregion
		#region Destructor
		~QAControls()
		{ }
		#endregion
		#region Properties
		public QADesignerSettingControl DesignerControl
		{
			get { return _designerControl; }
			set { _designerControl = value; }
		}
		public Control GraphControl
		{
			get { return _graphControl; }
			set { _graphControl = value; }
		}
		public Control ReportControl
		{
			get { return _reportControl; }
			set { _reportControl = value; }
		}
		public Control StatisticControl
		{
			get { return _statisticControl; }
			set { _statisticControl = value; }
		}
		#endregion
	}
}
