/*
 * Assigns numeric client addresses keyed by client IP plus a three-digit instance ID. GetID reuses
 * or issues an address and records both an address-to-key map and a key-to-ClientAddrInfo map.
 */
using System.Collections.Generic;

namespace TelreTor.Networks
{
	public class ClientAddrInfo
	{
		private int _address = 0;
		private string _ip = string.Empty;
		private int _instID = 0;

		public ClientAddrInfo()
		{
		}

		public int Address
		{
			get
			{
				return _address;
			}
			set
			{
				_address = value;
			}
		}

		public string IP
		{
			get
			{
				return _ip;
			}
			set
			{
				_ip = value;
			}
		}

		public int InstanceID
		{
			get
			{
				return _instID;
			}
			set
			{
				_instID = value;
			}
		}
	}


	public class IDCaches
	{
		private int _clientID = 0;
		private Dictionary<int, string> _clientIPs = new Dictionary<int, string>();
		private Dictionary<string, ClientAddrInfo> _clientInfos = new Dictionary<string, ClientAddrInfo>();

		/// <summary>
		/// Issues 1 through int.MaxValue - 1. When the counter is int.MaxValue - 1 it is reset to
		/// 0, and the call returns 1.
		/// </summary>
		private int GetNextID()
		{
			int id = 0;
			lock (this)
			{

				if (_clientID + 1 >= int.MaxValue)
					_clientID = 0;

				id = ++_clientID;
				
				return id;
			}
		}

		public void Clear()
		{
			_clientIPs.Clear();
			_clientInfos.Clear();

			lock (this)
			{
				_clientID = 0;
			}
		}

		public int GetID(string ipAddress, int address, int instanceID)
		{
			// IP "A" with instance 7 gives the key "A_007".
			string key = ipAddress + "_" + instanceID.ToString("D3");
            
			int id = address;
			// A nonzero requested address is kept. Zero reuses the address cached for this key;
			// otherwise a fresh address is drawn below.
			if (address == 0 && _clientInfos.ContainsKey(key))
			{
				ClientAddrInfo info2 = _clientInfos[key];
				if (info2 != null)
					id = info2.Address;

			}

			if (id == 0)
			{
				id = GetNextID();
			}

			if (!_clientIPs.ContainsKey(id))
			{
				_clientIPs.Add(id, key);
                
				ClientAddrInfo info = new ClientAddrInfo();
				info.IP = ipAddress;
				info.Address = id;
				info.InstanceID = instanceID;
				_clientInfos[key] = info;

			}
			else
			{
				// The address belongs to another key, so the counter advances to the next unused
				// address, which then replaces this key's cached entry. If the address already
				// belongs to this key, it is returned unchanged.
				string oldKey = _clientIPs[id];
				if (oldKey != key)
				{
					//找下一個還沒使用的id
					int nextID = GetNextID();
					while (true)
					{
						if (_clientIPs.ContainsKey(nextID))
							nextID = GetNextID();
						else
							break;

					}
					id = nextID;
					_clientIPs.Add(id, key);
					ClientAddrInfo info = new ClientAddrInfo();
					info.IP = ipAddress;
					info.Address = id;
					info.InstanceID = instanceID;
					_clientInfos[key] = info;

				}
			}
			return id;
		}
	}
}
