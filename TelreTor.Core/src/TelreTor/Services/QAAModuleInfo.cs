/*
 * Holds the id, description, default flag and image of one module entry as plain settable
 * properties; nothing here checks the values.
 */
using System.Drawing;

namespace TelreTor.Services
{
	public class QAAModuleInfo
	{
		private short _id = 0;
		private string _description = string.Empty;
		private bool _isDefault = false;
		private Image _image = null;

		public QAAModuleInfo() { }
		/// <summary>
		/// The two-argument form leaves IsDefault false.
		/// </summary>
		public QAAModuleInfo(short id, string description)
			: this(id, description, false) { }
		public QAAModuleInfo(short id, string description, bool isDefault)
			: this()
		{
			_id = id;
			_description = description;
			_isDefault = isDefault;
		}
		~QAAModuleInfo()
		{
			_image = null;
		}
		public short Id
		{
			get { return _id; }
			set { _id = value; }
		}
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}
		public bool IsDefault
		{
			get { return _isDefault; }
			set { _isDefault = value; }
		}
		public Image Image
		{
			get { return _image; }
			set { _image = value; }
		}
	}
}
