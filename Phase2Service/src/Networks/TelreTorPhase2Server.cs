/*
 * Registers, unregisters and queries classes on a room server, and also acts as a server whose
 * protocol handling is delegated to one shared TelreTorPhase2ProtocolProcesser. The three
 * room-server calls work the same way: each opens a fresh TelreTorClassClient to the room server
 * port, sends one request with the password padded to three digits, then disconnects. The password
 * and answering methods pass straight through to the processor that the constructor installs as
 * Processer, so they change how that processor behaves.
 */
using System;

namespace TelreTor.Networks
{
	/// <summary>
	/// Phase2 서버 
	/// </summary>
	public class TelreTorPhase2Server : TelreTorNetworkServerBase
	{
		/// <summary>
		/// 수업 등록 프로세싱 모듈
		/// </summary>
		private TelreTorPhase2ProtocolProcesser _regProcesser = new TelreTorPhase2ProtocolProcesser();
		/// <summary>
		/// Phase2 서버 생성자입니다. 수업 등록 프로세싱 모듈을 등록합니다.
		/// </summary>
		public TelreTorPhase2Server()
		{
			// This is the same instance that SetPassword, EnableAnswering and DisableAnswering
			// forward to, so those calls act on the processor the base class holds.
			Processer = _regProcesser;
		}
		/// <summary>
		/// Phase2 서버 해제자입니다.
		/// </summary>
		~TelreTorPhase2Server() 
		{
			// The base reference is dropped before the processor is cleared and released.
			Processer = null;
			if(_regProcesser!=null)
			{
				_regProcesser.Clear();
			}
			_regProcesser = null;
		}
		#region 내부 구현 함수들 
		/// <summary>
		/// 서버를 종료하기 전에 호출됩니다.
		/// </summary>
		protected override void OnShutdown()
		{
            // Clears the processor but leaves _regProcesser assigned, so the forwarding methods
            // still reach it after shutdown.
            if (_regProcesser != null)
            {
                _regProcesser.Clear();
            }
		}
		#endregion //내부 구현 함수들 
		#region IPhase2Server members
		/// <summary>
		/// 수업을 등록합니다.
		/// </summary>
		/// <param name="roomServerHostName">방서버의 이름 또는 IP주소</param>
		/// <param name="room">방의 번호</param>
        /// <param name="pwd">PWD</param>
        /// <returns>수업의 등록 결과</returns>
		public ClassRegisterResult RegisterPwd(string roomServerHostName, string room, string pwd)
		{
			ClassRegisterResult returnValue = null;

			// Trim is called on each argument before the try block, so all three must be non-null;
			// blank or whitespace-only values return InvalidParameter without connecting.
			if (roomServerHostName.Trim() == string.Empty || pwd.Trim() == string.Empty || room.Trim() == string.Empty) 
			{
				returnValue = new ClassRegisterResult();
				returnValue.Status = ClassRegisterStatus.InvalidParameter;
				returnValue.Error = TelreTorNetworkException.Create("Invalid Parameter. Check Room server host name or Room Number or Class Password.");
				return returnValue;
			}
			
			try 
			{
				TelreTorClassClient client = new TelreTorClassClient();
				if(client != null)
				{
					client.HostName = roomServerHostName;
					client.PortNumber = TelreTorNetworkConsts.RoomServerPortNumber; 
					ConnectResult connResult = client.Connect();

					if(connResult != null) 
					{
						// HostFoundAndAlreadyConnected counts as usable, but IsConnected is still
						// checked before anything is sent.
						if( connResult.Status == ConnectStatus.Success || 
							connResult.Status == ConnectStatus.HostFoundAndAlreadyConnected) 
						{
							if(client.IsConnected) 
							{
								int passwordInt = 0;
								try 
								{
									// A non-numeric or out-of-range password falls back to 0.
									passwordInt = Convert.ToInt32(pwd.Trim());
								} 
								catch 
								{
									passwordInt = 0;
								}

								System.Net.IPAddress localAddress = TelreTorNetworkClassBase.GetLocalAddress();
								string classMachineIpAddress = localAddress == null ? string.Empty : localAddress.ToString();
								string classMachineName = SysLib.Networks.NetworkUtils.GetLocalHostName();

								// D3 pads to at least three digits: "7" gives "007", "abc" gives
								// "000", "1234" stays "1234" and "-5" gives "-005".
								bool regResult = client.Register(passwordInt.ToString("D3"), 
									classMachineName,classMachineIpAddress,room.Trim());
								if(regResult) 
								{
									returnValue = new ClassRegisterResult();
									returnValue.Status = ClassRegisterStatus.Success;
									returnValue.Error = null;
								}
								else 
								{
									returnValue = new ClassRegisterResult();
									returnValue.Status = ClassRegisterStatus.CommunicationError;
									returnValue.Error = TelreTorNetworkException.Create("Register failed.");
								}
							}
						}
					}

					// 에러 발생시 처리 
					if(returnValue == null) 
					{
						if(connResult != null) 
						{
							returnValue = new ClassRegisterResult();
							// Only HostNotFound keeps its own status; every other connect failure,
							// including a Success status with no live connection, becomes
							// CommunicationError carrying connResult.Error.
							if(connResult.Status == ConnectStatus.HostNotFound)
							{ 
								returnValue.Status = ClassRegisterStatus.HostNotFound;
							}
							else 
							{
								returnValue.Status = ClassRegisterStatus.CommunicationError;
							}
							returnValue.Error = connResult.Error;
						}
						else 
						{
							returnValue = new ClassRegisterResult();
							returnValue.Status = ClassRegisterStatus.CommunicationError;
							returnValue.Error = TelreTorNetworkException.Create("Cannot connect and has no exception.");
						}
					}

					// 리소스 해제 
					if(client!=null) 
					{
						// Runs on every outcome that did not throw, so each call leaves no open
						// connection behind.
						client.Disconnect();
					}
					client = null;
				}
			}
			catch(Exception e) 
			{
				returnValue = new ClassRegisterResult();
				returnValue.Status = ClassRegisterStatus.CommunicationError;
				returnValue.Error = e;
			}
			return returnValue;
		}
		/// <summary>
		/// 수업을 종료합니다.
		/// </summary>
		/// <param name="roomServerHostName">방서버의 이름 또는 IP주소</param>
		/// <param name="room">방의 번호</param>
        /// <param name="pwd">PWD</param>
        public void UnregisterPwd(string roomServerHostName, string room, string pwd)
		{
			if(roomServerHostName.Trim() == string.Empty || pwd.Trim()==string.Empty || room.Trim()== string.Empty)  
				return;

			try 
			{
				TelreTorClassClient client = new TelreTorClassClient();
				if(client != null)
				{
					client.HostName = roomServerHostName;
					client.PortNumber = TelreTorNetworkConsts.RoomServerPortNumber;
					// The ConnectResult is ignored, and only IsConnected decides whether
					// Unregister is sent.
					client.Connect();
					if(client.IsConnected) 
					{
						int passwordInt = 0;
						try 
						{
							passwordInt = Convert.ToInt32(pwd.Trim());
						} 
						catch 
						{
							passwordInt = 0;
						}

						client.Unregister(passwordInt.ToString("D3"),room.Trim());
					}
					// Any exception is swallowed, so the caller never learns whether unregistering
					// happened.
					client.Disconnect();
					client = null;
				}
			}
			catch 
			{
			}
		}
		/// <summary>
		/// 수업을 질의합니다.
		/// </summary>
		/// <param name="roomServerHostName">방서버의 이름 또는 IP주소</param>
		/// <param name="room">방의 번호</param>
        /// <param name="pwd">PWD</param>
        /// <returns>수업의 질의 결과 1: 정상 수업 수행, 0: 수업 등록 안됨 (비밀번호가 수업 중에만 회신), -1: 2019EA방 비정상 수업 수행 (비밀번호가 수업 중에만 회신), -99: Server에 연결안됨(Server IP 또는 네트워크 확인) (비밀번호 무시, 수업 종료에만 회신)</returns>
        public string Query(string roomServerHostName, string room, string pwd)
		{
			string returnValue = string.Empty;

			// Invalid arguments and exceptions both produce an empty string, which is different
			// from RoomQueryConsts.CommunicationError for a failed connection.
			if (roomServerHostName.Trim() == string.Empty || pwd.Trim() == string.Empty || room.Trim() == string.Empty) 
			{
				return returnValue;
			}
			
			try 
			{
				TelreTorClassClient client = new TelreTorClassClient();
				if(client != null)
				{
					client.HostName = roomServerHostName;
					client.PortNumber = TelreTorNetworkConsts.RoomServerPortNumber; 
					ConnectResult connResult = client.Connect();

					if(connResult != null) 
					{
						if( connResult.Status == ConnectStatus.Success || 
							connResult.Status == ConnectStatus.HostFoundAndAlreadyConnected) 
						{
							if(client.IsConnected) 
							{
								int passwordInt = 0;
								try 
								{
									passwordInt = Convert.ToInt32(pwd.Trim());
								} 
								catch 
								{
									passwordInt = 0;
								}

								// The server's reply string is returned as is.
								returnValue = client.Query(passwordInt.ToString("D3"), room.Trim());
							}
							else
							{
								returnValue = RoomQueryConsts.CommunicationError;
							}
						}
						else
						{
							returnValue = RoomQueryConsts.CommunicationError;
						}
					}
					else
					{
                        returnValue = RoomQueryConsts.CommunicationError;
					}

					// 리소스 해제 
					if(client!=null) 
					{
						client.Disconnect();
					}
					client = null;
				}
			}
			catch 
			{
				returnValue = string.Empty;
			}
			return returnValue;
		}
		#endregion //IPhase2Server Members
        #region TelreTor5RoomServer Properties
        /// <summary>
        /// 수업 시작 메시지를 보냅니다
        /// </summary>
        public void SetPassword(string pwd)
        {
            if (_regProcesser != null)
            {
                _regProcesser.SetPassword(pwd);
            }
        }
        /// <summary>
        /// 응답 Enable
        /// </summary>
        public void EnableAnswering()
        {
            if (_regProcesser != null)
            {
                _regProcesser.EnableAnswering();
            }
        }
        /// <summary>
        /// 응답 Disable
        /// </summary>
        public void DisableAnswering()
        {
            if (_regProcesser != null)
            {
                _regProcesser.DisableAnswering();
            }
        }
        /// <summary>
        /// This is false only when _regProcesser is null, and only the finalizer sets it to null.
        /// </summary>
        public bool IsEnable
        {
            get
            {
                if (_regProcesser != null)
                {
                    return _regProcesser.IsEnable;
                }
                return false;
            }
        }
        #endregion //TelreTor5RoomServer Properties
    }
}
