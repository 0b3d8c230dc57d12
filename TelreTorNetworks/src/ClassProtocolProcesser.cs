/*
 * Serves the class registry protocol. A text request such as "REG_CLS_CMD|pwd|host|ip|room" is
 * split on "|" by ExtractMessage, dispatched by Execute to Register, Unregister or Query, and the
 * result fields are joined back into a "|"-separated ack by BuildMessage. Registered classes live
 * in a dictionary keyed by password and room, plus a list in insertion order, and the two are kept
 * in step. Every add, remove and clear is announced through ClassInquiryEventService.Instance.
 */
using System;
using System.Collections.Generic;
using SysLib;

namespace TelreTor.Networks
{
	public class ClassProtocolProcesser:ProtocolProcesser
	{
		/// <summary>
		/// Insertion-ordered view of the registered classes, holding the same ClassInfo objects as
		/// _classes.
		/// </summary>
		List<ClassInfo> _classlist = new List<ClassInfo>();
		/// <summary>
		/// Lookup by "password_room" key; for example, password "abc" and room "101" give
		/// "abc_101".
		/// </summary>
		Dictionary<string, ClassInfo> _classes = new Dictionary<string, ClassInfo>();

		public ClassProtocolProcesser()
		{
		}

		/// <summary>
		/// Clear runs here as well, so ClassInquiryEventService subscribers get an OnItemClear
		/// notice when this object is finalized.
		/// </summary>
		~ClassProtocolProcesser()
		{
			Clear();

			_classlist = null;
			_classes = null;
		}

		/// <summary>
		/// A key already present leaves the stored entry untouched, keeping the first instructor's
		/// host and address, and the reply is RegisterFailed. Either way the ack has four fields:
		/// command, status, password and room.
		/// </summary>
		private ProtocolExecuteResult Register(string classPwd, string hostName, string senderIP, string roomNumber)
		{
			ProtocolExecuteResult result = null;
			string key = classPwd+"_"+roomNumber;
			if (!_classes.ContainsKey(key))
			{
				//Create data structure
				ClassInfo info = new ClassInfo();
				info.ClassPassword = classPwd;
				info.InstructorHostName = hostName;
				info.InstructorIPAddress = senderIP;
				info.RoomNumber = roomNumber;
				//save to collections
				_classes.Add(key, info);
				_classlist.Add(info);

				//Create element changed event
				ClassInquiryEventService.Instance.RaiseOnItemAdded(info);

				result = new ProtocolExecuteResult();
				result.Results.Add(ClassService.Protocol.RegisterAck.Command);
				result.Results.Add(ClassService.Protocol.RegisterAck.AckStatus.RegisterOK);
				result.Results.Add(classPwd);
				result.Results.Add(roomNumber);

			}
			else
			{
				result = new ProtocolExecuteResult();
				result.Results.Add(ClassService.Protocol.RegisterAck.Command);
				result.Results.Add(ClassService.Protocol.RegisterAck.AckStatus.RegisterFailed);
				result.Results.Add(classPwd);
				result.Results.Add(roomNumber);
			}
			return result;
		}

		/// <summary>
		/// Removes the class from both collections and raises OnItemRemoved only when the class was
		/// also in the list. An unknown key still answers UnregisterOK, so the ack does not show
		/// whether anything was removed.
		/// </summary>
		private ProtocolExecuteResult Unregister(string classPwd, string roomNumber)
		{
			ProtocolExecuteResult result = null;
			string key = classPwd + "_" + roomNumber;
			if (_classes.ContainsKey(key))
			{
				ClassInfo data = _classes[key];

				//Remove data and raise event
				_classes.Remove(key);
				if (_classlist.Contains(data))
				{
					_classlist.Remove(data);
					//remove item event
					ClassInquiryEventService.Instance.RaiseOnItemRemoved(data);
				}
				result = new ProtocolExecuteResult();
				result.Results.Add(ClassService.Protocol.UnregisterAck.Command);
				result.Results.Add(ClassService.Protocol.UnregisterAck.AckStatus.UnregisterOK);
				result.Results.Add(classPwd);
				result.Results.Add(roomNumber);

			}
			else
			{
				result = new ProtocolExecuteResult();
				result.Results.Add(ClassService.Protocol.UnregisterAck.Command);
				result.Results.Add(ClassService.Protocol.UnregisterAck.AckStatus.UnregisterOK);
				result.Results.Add(classPwd);
				result.Results.Add(roomNumber);
			}
			return result;
		}

		/// <summary>
		/// A Found reply carries the stored password, host, address and room. A NotFound reply puts
		/// "-" in host and address, so both replies keep six fields at the positions given by
		/// QueryAck's indexes.
		/// </summary>
		private ProtocolExecuteResult Query(string classPwd, string roomNumber)
		{
			ProtocolExecuteResult result = null;
			string key = classPwd + "_" + roomNumber;
			if (!_classes.ContainsKey(key))
			{
				result = new ProtocolExecuteResult();
				result.Results.Add(ClassService.Protocol.QueryAck.Command);
				result.Results.Add(ClassService.Protocol.QueryAck.AckStatus.NotFound);
				result.Results.Add(classPwd);
				result.Results.Add("-");
				result.Results.Add("-");
				result.Results.Add(roomNumber);

			}
			else
			{
				ClassInfo info = _classes[key];

				result = new ProtocolExecuteResult();
				result.Results.Add(ClassService.Protocol.QueryAck.Command);
				result.Results.Add(ClassService.Protocol.QueryAck.AckStatus.Found);
				result.Results.Add(info.ClassPassword);
				result.Results.Add(info.InstructorHostName);
				result.Results.Add(info.InstructorIPAddress);
				result.Results.Add(info.RoomNumber);
			}
			return result;

		}

		protected override ProtocolMessage ExtractMessage(string message)
		{
			ProtocolMessage pm = null;
			// RemoveEmptyEntries drops empty fields, so "CMD|a||b" yields only the parameters "a"
			// and "b". A request with an empty field therefore fails Execute's parameter-count
			// check. A message made only of "|" returns null.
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
		/// Returns null, and so builds no ack, when the message is null, the command is unknown, or
		/// the parameter count differs from NoOfParameter. Parameters are read by the index
		/// constants in ClassService.Protocol.
		/// </summary>
		protected override ProtocolExecuteResult Execute(ProtocolMessage message)
		{
			ProtocolExecuteResult result = null;
			if (message == null || message.Parameters == null)
				return result;

			if (message.Message == ClassService.Protocol.Register.Command)
			{
				if (message.Parameters.Count == ClassService.Protocol.Register.NoOfParameter)
				{
					string pwd = message.Parameters[ClassService.Protocol.Register.CLASS_PWD_INDEX];
					string host = message.Parameters[ClassService.Protocol.Register.HOSTNAME_INDEX];
					string ip = message.Parameters[ClassService.Protocol.Register.IPADDRESS_INDEX];
					string roomnum = message.Parameters[ClassService.Protocol.Register.ROOMNUM_INDEX];

					result = Register(pwd, host, ip, roomnum);

				}
			}
			else if (message.Message == ClassService.Protocol.Unregister.Command)
			{
				if (message.Parameters.Count == ClassService.Protocol.Unregister.NoOfParameter)
				{
					string pwd = message.Parameters[ClassService.Protocol.Unregister.CLASS_PWD_INDEX];
					string roomnum = message.Parameters[ClassService.Protocol.Unregister.ROOMNUM_INDEX];
					result = Unregister(pwd, roomnum);
				}

			}
			else if (message.Message == ClassService.Protocol.Query.Command)
			{
				if (message.Parameters.Count == ClassService.Protocol.Query.NoOfParameter)
				{
					string pwd = message.Parameters[ClassService.Protocol.Query.CLASS_PWD_INDEX];
					string roomnum = message.Parameters[ClassService.Protocol.Query.ROOMNUM_INDEX];
					result = Query(pwd, roomnum);
				}
			}
			return result;
		}

		/// <summary>
		/// Trims each field and joins them with "|"; for example, "REG_CLS_ACK", "OK", "abc", " 101
		/// " becomes "REG_CLS_ACK|OK|abc|101". A null or empty result gives an empty string.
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
		/// Writes "|" after the command even when there are no parameters, so command "X" alone
		/// gives "X|". Parameters are not trimmed here, unlike in BuildMessage.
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

		/// <summary>
		/// Parses a reply with the same rules as a request, so the status lands at Parameters[0],
		/// where the ack index constants expect it.
		/// </summary>
		public override ProtocolMessage BuildAckMessage(string message)
		{
			return ExtractMessage(message);
		}

		/// <summary>
		/// Empties both collections, then raises OnItemClear even if they were already empty, then
		/// calls GarbageCollector.FreeGC. The null checks let a later call still run after the
		/// finalizer has nulled the fields.
		/// </summary>
		public void Clear()
		{
			if (_classlist != null)
				_classlist.Clear();
			if (_classes != null)
				_classes.Clear();

			//Raise  event
			ClassInquiryEventService.Instance.RaiseOnItemClear();
			GarbageCollector.FreeGC();
		}

	}//Class
}
