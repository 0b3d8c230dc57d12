/*
 * Carries one advise notification: the item name, format code, caller state and data bytes are set
 * in the constructor and can only be read back afterwards.
 */
namespace SysLib.Dde.Foundation.Client
{
	internal sealed class DdemlAdviseEventArgs : DdemlEventArgs
	{
		private string _Item = "";
		private int _Format;
		private object _State;
		private byte[] _Data;

		public DdemlAdviseEventArgs(string item, int format, object state, byte[] data ) : base()
		{
			this._Item = item;
			this._Format = format;
			this._State = state;
			this._Data = data;
		}

		#region Properties

		public string Item
		{
			get { return _Item;	}
		}

		public int Format
		{
			get { return _Format; }
		}

		public object State
		{
			get { return _State; }
		}

		/// <summary>
		/// Returns the same array instance given to the constructor, so changing its bytes changes
		/// what every other reader sees.
		/// </summary>
		public byte[] Data
		{
			get { return _Data; }
		}
		#endregion
	}
}
