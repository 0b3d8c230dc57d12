/*
 * Holds the serializable settings for opening a storage: its name, type, access and stream modes,
 * append-only flag, text encoding, and backup options. The backup options are created on first
 * access, so a caller never gets null from the getter.
 */
using System;
using SysLib.Xml;
using System.Xml.Serialization;
using System.Text;

namespace SysLib.IO
{
	[Serializable]
	public sealed class FileExOptions
	{
        private string				_storageName        = String.Empty;
		private BackupOptions		_backupOpts			= null;
		private StorageType			_storageType;
		private StorageAccessMode	_accessMode;
        private bool				_appendOnly			= false;
        /// <summary>
        /// Text is ASCII unless a caller assigns another encoding.
        /// </summary>
        private Encoding			_encoding			= System.Text.Encoding.ASCII;
        private StreamAccessMode	_streamMode;

		public FileExOptions()
		{ }

		~FileExOptions()
        {
            _backupOpts = null;
        }

		/// <summary>
		/// Creates default BackupOptions only while the field is null, so one already set is kept.
		/// </summary>
		void CheckBackupOpts()
		{
			if(_backupOpts == null)
				lock(this) _backupOpts = new BackupOptions();
		}

        public string StorageName
        {
            get { return _storageName; }
            set { _storageName = value; }
        }

		public StorageType StorageType
		{
			get{ return _storageType; }
			set{ _storageType = value; }
		}

		public StorageAccessMode StorageAccessMode
		{
			get{ return _accessMode; }
			set{ _accessMode = value; }
		}

		public bool AppendOnly
		{
			get{ return _appendOnly; }
			set{ _appendOnly = value; }
		}

        public Encoding Encoding
        {
            get { return _encoding; }
            set { _encoding = value; }
        }

        public StreamAccessMode StreamAccessMode
        {
            get { return _streamMode; }
            set { _streamMode = value; }
        }

		/// <summary>
		/// Reading creates a default BackupOptions when none exists. If null is assigned, the field
		/// stays null only until the next read, which replaces it with a new default.
		/// </summary>
		public BackupOptions BackupOptions
		{
			get
			{
				CheckBackupOpts();
				return _backupOpts;
			}
			set
			{
				CheckBackupOpts();
				_backupOpts = value;
			}
		}
	}
}
