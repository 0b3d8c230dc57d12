/*
 * Opens a file or isolated-storage stream, picked by Options.StorageType, and wraps it in a text
 * or binary access stream, picked by Options.StreamAccessMode. Open builds the storage first, then
 * the access stream over the storage's BaseStream. Close shuts both down, access stream first.
 */
using System;
using System.ComponentModel;
namespace SysLib.IO {
    public class FileEx : IDisposable {
		FileExOptions _options;
		StorageAccess _storage;
		TextAccessStream _textAccess;
		BinaryAccessStream _binaryAccess;
		StreamAccess _streamAccess;
		public FileEx() : base() {
		}
		public FileEx(FileExOptions options) : this() {
			if (null != options) _options = options;
		}
		~FileEx() {
			Dispose(false);
_options = null; GC.SuppressFinalize(this);
		}
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		public virtual void Dispose(bool disposing) {
	// Only an explicit Dispose closes the streams; the finalizer path skips Close.
	if (disposing) Close();
		}
		public bool IsOpened {
			get {
				// Close clears _storage, so this reads false after Close.
				return (null != _storage) ? null != _streamAccess : false;
			}
		}
		public TextAccessStream Text {
			get {
				return _textAccess;
			}
		}
		public BinaryAccessStream Binary {
			get {
				return _binaryAccess;
			}
		}
		public void Open() {
			if (null == Options) return;
			// A second Open does nothing, so option changes apply only after Close.
			if (IsOpened) return;
			if (Options.StorageType == StorageType.File) {
				_storage = new FileStorageAccess();
			}
			else if (Options.StorageType == StorageType.IsolatedStorage) {
				_storage = new IsolatedStorageAccess();
			}
			else {
				// Any other storage type leaves no backend, so no access stream is created.
				_storage = null;
			}
			if (null != _storage) {
				_storage.InitStream(Options);
				if (Options.StreamAccessMode == StreamAccessMode.Text) {
					_binaryAccess = null;
					_textAccess = SysLib.Reflection.DynamicAccess<TextAccessStream>.Create();
					_streamAccess = _textAccess;
				}
				else if (Options.StreamAccessMode == StreamAccessMode.Binary) {
					_textAccess = null;
					_binaryAccess = SysLib.Reflection.DynamicAccess<BinaryAccessStream>.Create();
					_streamAccess = _binaryAccess;
				}
				// The access stream reads and writes through the storage's BaseStream, which
				// InitStream on the storage must have set up before this.
				if (null != _streamAccess) _streamAccess.InitStream(Options, _storage.BaseStream);
			}
		}
		public void Close() {
			if (null != _streamAccess) {
				_streamAccess.Close();
				_streamAccess.Dispose();
			}
			_textAccess = null;
			_binaryAccess = null;
			if (null != _storage) {
				_storage.Close();
				_storage.Dispose();
			}
			_storage = null;
		}
		[Browsable(false)]
		public FileExOptions Options {
			get {
				// When no options were passed in, defaults are created on first use.
				if (null == _options) {
					lock (this) {
						_options = new FileExOptions();
					}
				}
				return _options;
			}
		}
	}
}
