using System;
using System.ComponentModel;

namespace TelreTor.Configs
{
	/// <summary>
	/// Program options stored in the settings: how the question type is chosen, and whether bullet
	/// lines are marked as choices automatically (and whether to ask first).
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class ProgramOptionsConfig
	{
		#region Members
		private string _questionTypeSelectionMode = "Dialog";
		private bool _showAutoMarkChoiceDialog = true;
		private bool _autoMarkBulletToChoice = true;

		/// <summary>
		/// The values a settings file without these rows reads as.
		/// </summary>
		public static readonly ProgramOptionsConfig Default = new ProgramOptionsConfig( "Dialog", true, true );
		#endregion

		#region Constructors/Destructor
		public ProgramOptionsConfig() {
		}

		public ProgramOptionsConfig( string questionTypeSelectionMode, bool showAutoMarkChoiceDialog, bool autoMarkBulletToChoice )
			: this() {
			_questionTypeSelectionMode = questionTypeSelectionMode;
			_showAutoMarkChoiceDialog = showAutoMarkChoiceDialog;
			_autoMarkBulletToChoice = autoMarkBulletToChoice;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The stored selection mode text, e.g. "Dialog".
		/// </summary>
		public string GetQuestionTypeSelectionMode() {
			return _questionTypeSelectionMode;
		}
		#endregion

		#region Public Properties
		[Category( "Options" )]
		[Description( "Show the dialog before bullet lines are marked as choices." )]
		public bool ShowAutoMarkChoiceDialog {
			get { return _showAutoMarkChoiceDialog; }
			set { _showAutoMarkChoiceDialog = value; }
		}

		[Category( "Options" )]
		[Description( "Mark bullet lines as choices automatically." )]
		public bool AutoMarkBulletToChoice {
			get { return _autoMarkBulletToChoice; }
			set { _autoMarkBulletToChoice = value; }
		}
		#endregion
	}
}
