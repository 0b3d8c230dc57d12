/*
 * Keeps one shared instance that records the position, size, topmost flag and opacity of each form
 * type, and reads or writes them as XML in a Configurations folder under the local application
 * data directory. SaveConfig copies a form's current state into the in-memory list and creates an
 * entry on first use. Nothing reaches disk until SaveToFile is called, and LoadFromFile replaces
 * the whole list, so entries captured before it are discarded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using SysLib.IO;
using SysLib.Xml;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	public class FormConfigManager
	{
		#region Members
		private static FormConfigManager _instance;
		private TelreTorFormConfigs _config;
		#endregion

		#region Public Properties
		/// <summary>
		/// 
		/// </summary>
		public static FormConfigManager Instance {
			get {
				// The instance is created on first access and reused afterwards.
				if ( _instance == null ) {
					lock ( typeof( FormConfigManager ) ) {
						_instance = new FormConfigManager();
					}
				}
				return _instance;
			}
		}
		#endregion

		#region Constructors/Destructor
		private FormConfigManager() {
			_config = new TelreTorFormConfigs();
		}

		~FormConfigManager() {
			_config = null;
		}
		#endregion

		#region Protected Properties
		private string FileName {
			get {
				return Paths.Apps.LocalApplicationDataDirectory + "\\" + Paths.Assemblies.ApplicationFileName + "\\Configurations\\TelreTor.Forms.Settings.xml";
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// 
		/// </summary>
		public void SaveToFile() {
			XmlManager.SaveToFile <TelreTorFormConfigs>( FileName, _config );
		}

		/// <summary>
		/// 
		/// </summary>
		public void LoadFromFile() {
			TelreTorFormConfigs vConfig = XmlManager.LoadFromFile<TelreTorFormConfigs>( FileName );
			// When the loader returns null, an empty configuration replaces the current one rather
			// than keeping it.
			if ( vConfig == null ) {
				_config = new TelreTorFormConfigs();
				return;
			}
			_config = vConfig;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="form"></param>
		/// <returns></returns>
		public FormConfig GetConfig( Form form ) {
			FormConfig vConfig = null;

			// Forms are matched by the full name of their runtime type, ignoring case; the first
			// match wins and null is returned when there is none. form must not be null here.
			string vFormType = form.GetType().FullName;
			foreach ( FormConfig lFormConfig in Forms ) {
				if ( string.Compare( lFormConfig.FormType, vFormType, ignoreCase:true ) == 0 ) {
					vConfig = lFormConfig;
					break;
				}
			}

			return vConfig;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="form"></param>
		public void SaveConfig( Form form ) {
			if ( form == null ) {
				return;
			}

			FormConfig vConfig = GetConfig( form );
			// A form type not seen before gets a new entry, so as long as entries are added only
			// here each type has one.
			if ( vConfig == null ) {
				vConfig = new FormConfig();
				vConfig.FormType = form.GetType().FullName;
				Forms.Add( vConfig );
			}

			vConfig.Position.Left = form.Left;
			vConfig.Position.Top = form.Top;
			vConfig.Position.Width = form.Width;
			vConfig.Position.Height = form.Height;

			vConfig.Attribute.AlwayOnTop = form.TopMost;
			vConfig.Attribute.Opacity = form.Opacity;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// 
		/// </summary>
		/// <exclude/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public List<FormConfig> Forms {
			get {
				// Recreates the container if it is null, so callers get a list rather than a null
				// reference.
				if ( _config == null ) {
					_config = new TelreTorFormConfigs();
				}
				return _config.Forms;
			}
		}
		#endregion
	}
}
