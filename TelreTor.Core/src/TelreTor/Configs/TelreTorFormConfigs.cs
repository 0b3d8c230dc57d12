using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	[Serializable]
	public class TelreTorFormConfigs
	{
		#region Members
		/// <summary>
		/// Created with the instance so Forms never returns null to callers that add entries.
		/// </summary>
		private List<FormConfig> _configs = new List<FormConfig>();

		#endregion

		#region Constructors/Destructor
		/// <summary>
		/// 
		/// </summary>
		public TelreTorFormConfigs() {
		}

		/// <summary>
		/// The list is handed out by Forms, so the finalizer drops its reference without clearing it.
		/// </summary>
		~TelreTorFormConfigs() {
			_configs = null;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// 
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public List<FormConfig> Forms {
			get {
				// Returns the live list, so callers add or edit entries in place rather than on a
				// copy.
				return _configs;
			}
		}
		#endregion
	}
}
