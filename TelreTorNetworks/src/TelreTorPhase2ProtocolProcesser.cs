/*
 * Handles client registration and answer requests for one class. ExtractMessage splits
 * "|"-separated text, Execute dispatches REG_CLI_CMD and ANS_CLI_CMD, and BuildMessage joins the
 * ack fields. A request must carry the password set by SetPassword; accepted ones get a numeric
 * address from IDCaches, and the result is published through TelreTorPhase2EventService.Instance.
 * Answers are accepted only after EnableAnswering.
 */
using System;
using System.Collections.Generic;
using SysLib;

namespace TelreTor.Networks
{
	public class TelreTorPhase2ProtocolProcesser : ProtocolProcesser
	{
		/// <summary>
		/// Register and Answer recreate this if it is null.
		/// </summary>
		private IDCaches _caches = new IDCaches();
		private bool _enableAnswer = false;
		private string _pwd = string.Empty;

		public TelreTorPhase2ProtocolProcesser()
		{
		}

		~TelreTorPhase2ProtocolProcesser()
		{
			Clear();
			_caches = null;
		}

		/// <summary>
		/// Empty or non-numeric text gives Gender.None. Any integer is returned as is, for example
		/// "2" gives 2, with no range check.
		/// </summary>
		private int GetGender32(string gender)
		{
			if (gender == string.Empty)
				return (int)Gender.None;
			try
			{
				return Convert.ToInt32(gender);
			}
			catch
			{
				return (int)Gender.None;
			}
		}

		/// <summary>
		/// A wrong password returns FL with address "0" and raises no event. Otherwise the
		/// requested address is resolved through IDCaches, OnRegister fires, and the OK ack returns
		/// the resolved address, for example "REG_CLI_ACK|OK|pwd|5".
		/// </summary>
		private ProtocolExecuteResult Register(string pwd,
			string ipAddress,
			string address,
			string cardID,
			string gender,
			string firstName,
			string lastName,
			int instanceID)
		{
			ProtocolExecuteResult result = null;

			//Not match server's password, return an fail ack
			if (_pwd != pwd)
			{
				result = new ProtocolExecuteResult();
				result.Results.Add(TelreTorPhase2Service.Protocol.RegisterAck.Command);
				// The status strings come from ClassService's RegisterAck; its "OK" and "FL" match
				// this protocol's own RegisterAck values.
				result.Results.Add(ClassService.Protocol.RegisterAck.AckStatus.RegisterFailed);	//register client failed
				result.Results.Add(pwd);
				result.Results.Add("0");
				return result;
			}

			int address32 = GetAddress32(address);

			if (_caches == null)
			{
				lock (this)
				{
					_caches = new IDCaches();
				}
			}

			// The returned address can differ from the requested one if another IP and instance
			// key already holds it.
			int newAddress32 = _caches.GetID(ipAddress, address32, instanceID);

			TelreTorPhase2Info data = new TelreTorPhase2Info();
			data.ClassPassword = pwd;
			data.IP = ipAddress;
			data.CardID = cardID;
			data.Gender = GetGender32(gender);
			data.FirstName = firstName;
			data.LastName = lastName;
			data.Address = newAddress32;
			data.InstanceID = instanceID;

			TelreTorPhase2EventService.Instance.RaiseOnRegister(data);

			result = new ProtocolExecuteResult();
			result.Results.Add(TelreTorPhase2Service.Protocol.RegisterAck.Command);
			result.Results.Add(ClassService.Protocol.RegisterAck.AckStatus.RegisterOK);	//register client successfully
			result.Results.Add(pwd);
			result.Results.Add(newAddress32.ToString());
			return result;

		}

		/// <summary>
		/// The password is checked first, and that failure reply echoes the raw address text. Past
		/// the check, the address is resolved and cached even when answering is off. Only the
		/// OnAnswer event and an OK status depend on _enableAnswer; otherwise the reply is FL with
		/// the resolved address.
		/// </summary>
		private ProtocolExecuteResult Answer(string pwd,
			string ipAddress,
			string address,
			string answer, int instanceID)
		{
			ProtocolExecuteResult result = null;

			//Not match server's password, return
			if (_pwd != pwd)
			{
				result = new ProtocolExecuteResult();
				result.Results.Add(TelreTorPhase2Service.Protocol.AnswerAck.Command);
				result.Results.Add(TelreTorPhase2Service.Protocol.AnswerAck.AckStatus.Failed);	//Wrong classroom password
				result.Results.Add(pwd);
				result.Results.Add(address);
				return result;
			}

			int address32 = GetAddress32(address);

			if (_caches == null)
			{
				lock (this)
				{
					_caches = new IDCaches();
				}
			}

			int newAddress32 = _caches.GetID(ipAddress, address32, instanceID);

			TelreTorPhase2Info data = new TelreTorPhase2Info();
			data.ClassPassword = pwd;
			data.IP = ipAddress;
			data.Address = newAddress32;
			data.Answer = answer;
			data.InstanceID = instanceID;
			if (_enableAnswer)
			{
				TelreTorPhase2EventService.Instance.RaiseOnAnswer(data);
			}

			result = new ProtocolExecuteResult();
			result.Results.Add(TelreTorPhase2Service.Protocol.AnswerAck.Command);
			if (_enableAnswer)
			{
                result.Results.Add(TelreTorPhase2Service.Protocol.AnswerAck.AckStatus.OK);
			}
			else
			{
                result.Results.Add(TelreTorPhase2Service.Protocol.AnswerAck.AckStatus.Failed);
			}
			result.Results.Add(pwd);
			result.Results.Add(newAddress32.ToString());
			return result;
		}

		protected override ProtocolMessage ExtractMessage(string message)
		{
			ProtocolMessage pm = null;
			// Same parsing as the class processor: empty fields are dropped, so an empty field
			// leaves the parameter count short and Execute ignores the request.
			string[] parts = message.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
			if (parts != null && parts.Length > 0)
			{
				pm = new ProtocolMessage();
				pm.Message = parts[0];
				if (parts.Length > 1)
				{
					string[] aryPara = new string[parts.Length - 1];
					Array.Copy(parts, 1, aryPara, 0, aryPara.Length);
					pm.Parameters.AddRange(aryPara);
				}
			}
			return pm;
		}

		/// <summary>
		/// Returns null, meaning no reply, for a null message, an unknown command or a wrong field
		/// count. The instance ID goes through Convert.ToInt32 with no fallback, so non-numeric
		/// text throws here, while address and gender fall back to 0 and None.
		/// </summary>
		protected override ProtocolExecuteResult Execute(ProtocolMessage message)
		{
			ProtocolExecuteResult result = null;
			if (message == null || message.Parameters == null)
				return result;

			if (message.Message == TelreTorPhase2Service.Protocol.Register.Command)
			{
				//New request
				if (message.Parameters.Count == TelreTorPhase2Service.Protocol.Register.NoOfParameter)
				{
					string pwd = message.Parameters[TelreTorPhase2Service.Protocol.Register.CLASS_PWD_INDEX];
					string address = message.Parameters[TelreTorPhase2Service.Protocol.Register.ADDRESS_INDEX];
					string cardID = message.Parameters[TelreTorPhase2Service.Protocol.Register.CARDID_INDEX];
					string gender = message.Parameters[TelreTorPhase2Service.Protocol.Register.GENDER_INDEX];
					string firstName = message.Parameters[TelreTorPhase2Service.Protocol.Register.FIRSTNAME_INDEX];
					string lastName = message.Parameters[TelreTorPhase2Service.Protocol.Register.LASTNAME_INDEX];
					string ipAddress = message.Parameters[TelreTorPhase2Service.Protocol.Register.CLIENT_IP_INDEX];
					string instanceID = message.Parameters[TelreTorPhase2Service.Protocol.Register.INSTANCE_ID_INDEX];
                    

					result = Register(pwd, ipAddress, address, cardID, gender, firstName, lastName, Convert.ToInt32(instanceID));
				}
			}
			else if (message.Message == TelreTorPhase2Service.Protocol.Answer.Command)
			{
				if (message.Parameters.Count == TelreTorPhase2Service.Protocol.Answer.NoOfParameter)
				{

					string pwd = message.Parameters[TelreTorPhase2Service.Protocol.Answer.CLASS_PWD_INDEX];
					string address = message.Parameters[TelreTorPhase2Service.Protocol.Answer.ADDRESS_INDEX];
					string answer = message.Parameters[TelreTorPhase2Service.Protocol.Answer.ANSWER_INDEX];
					string ipAddress = message.Parameters[TelreTorPhase2Service.Protocol.Answer.CLIENT_IP_INDEX];
					string instanceID = message.Parameters[TelreTorPhase2Service.Protocol.Answer.INSTANCE_ID_INDEX];
					result = Answer(pwd, ipAddress, address, answer, Convert.ToInt32(instanceID));
				}
			}
			return result;
		}

		/// <summary>
		/// Trims each field and joins them with "|". A null or empty result yields an empty string.
		/// </summary>
		protected override string BuildMessage(ProtocolExecuteResult result)
		{
			string msg = string.Empty;
			if (result != null && result.Results != null && result.Results.Count > 0)
			{
				for (int index = 0; index < result.Results.Count; index++)
				{
					//remove space character in every ack message parts
					msg += result.Results[index].Trim();

					if (index < result.Results.Count - 1)
					{
						msg += "|";
					}
				}
			}
			return msg;
		}

		/// <summary>
		/// Always appends "|" after the command, so a message with no parameters ends in "|".
		/// </summary>
		public override string BuildSendMessage(ProtocolMessage message)
		{
			string command = string.Empty;
			if (message == null)
				return command;

			command += message.Message + "|";
			for (int index = 0; index < message.Parameters.Count; index++)
			{
				command += message.Parameters[index];
				if (index < message.Parameters.Count - 1)
				{
					command += "|";
				}
			}
			return command;
		}

		public override ProtocolMessage BuildAckMessage(string message)
		{
			return ExtractMessage(message);
		}

		/// <summary>
		/// Register and Answer refuse any request whose password differs from this value.
		/// </summary>
		public void SetPassword(string pwd)
		{
			_pwd = pwd;
		}

		/// <summary>
		/// Resets the address cache so numbering restarts at 1, raises OnItemClear, then calls
		/// GarbageCollector.FreeGC.
		/// </summary>
		public void Clear()
		{
			if (_caches != null)
				_caches.Clear();

			TelreTorPhase2EventService.Instance.RaiseOnItemClear();

			GarbageCollector.FreeGC();
		}

		/// <summary>
		/// "12" gives 12. "", "-" and unparsable text such as "x" all give 0, which tells IDCaches
		/// to use the cached address or a new one.
		/// </summary>
		public int GetAddress32(string address)
		{
			int addr32 = 0;
			if (address == string.Empty || address == "-")
				addr32 = 0;
			else
			{
				try
				{
					addr32 = Convert.ToInt32(address);
				}
				catch
				{
					addr32 = 0;
				}
			}
			return addr32;
		}

		/// <summary>
		/// Affects only Answer; registration is accepted either way.
		/// </summary>
		public void EnableAnswering()
		{
			_enableAnswer = true;
		}

		public void DisableAnswering()
		{
			_enableAnswer = false;
		}

		public bool IsEnable
		{
			get { return _enableAnswer; }
		}

	}//Class
}
