/*
 * Defines the wire format of the class registry protocol. Each nested class names a command
 * string, its parameter count not counting the command itself, and the position of each field.
 * ClassProtocolProcesser reads requests and builds acks from these values. They are writable
 * static fields, so assigning one at runtime changes parsing and replies everywhere.
 */
namespace TelreTor.Networks
{
	public class ClassService
	{
		public ClassService()
		{
		}

		public class Protocol
		{
			public Protocol()
			{
			}

			public sealed class Register
			{
				/// <summary>
				/// Request form is "REG_CLS_CMD|password|host|ip|room"; the index constants below
				/// give those positions within Parameters.
				/// </summary>
				public static string Command = "REG_CLS_CMD";
				public static int NoOfParameter = 4;


				public static int CLASS_PWD_INDEX = 0;
				public static int HOSTNAME_INDEX = 1;
				public static int IPADDRESS_INDEX = 2;
				public static int ROOMNUM_INDEX = 3;
				
				public Register()
				{
				}
			}

			public sealed class RegisterAck
			{
				public static string Command = "REG_CLS_ACK";
				/// <summary>
				/// Counts status, password and room after the command word, the order in which
				/// Register writes them.
				/// </summary>
				public static int NoOfParameter = 3;

				public static int STATUS_INDEX = 0;
				public static int CLASS_PWD_INDEX = 1;
				public static int ROOMNUM_INDEX = 2;

				/// <summary>
				/// The same "OK"/"FL" strings are also used by the Phase2 processor for its client
				/// registration replies.
				/// </summary>
				public class AckStatus
				{
					public static string RegisterOK = "OK";
					public static string RegisterFailed = "FL";

					public AckStatus()
					{
					}
				}

				public RegisterAck()
				{
				}
			}

			public sealed class Unregister
			{
				public static string Command = "URG_CLS_CMD";
				public static int NoOfParameter = 2;

				public static int CLASS_PWD_INDEX = 0;
				public static int ROOMNUM_INDEX = 1;

				public Unregister()
				{

				}
			}

			public sealed class UnregisterAck
			{
				public static string Command = "URG_CLS_ACK";
				public static int NoOfParameter = 3;

				public static int STATUS_INDEX = 0;
				public static int CLASS_PWD_INDEX = 1;
				public static int ROOMNUM_INDEX = 2;

				public class AckStatus
				{
					/// <summary>
					/// Success is the only status because Unregister answers UnregisterOK whether
					/// or not the class was found.
					/// </summary>
					public static string UnregisterOK = "OK";

					public AckStatus()
					{
					}
				}

				public UnregisterAck()
				{

				}
			}


			public sealed class Query
			{
				public static string Command = "CHK_CLS_CMD";
				public static int NoOfParameter = 2;

				public static int CLASS_PWD_INDEX = 0;
				public static int ROOMNUM_INDEX = 1;

				public Query()
				{

				}
			}

			public sealed class QueryAck
			{
				public static string Command = "CHK_CLS_ACK";
				
				/// <summary>
				/// Five fields follow the command: status, password, host, address and room. A
				/// NotFound reply puts "-" in host and address.
				/// </summary>
				public static int NoOfParameter = 5;

				public static int STATUS_INDEX = 0;
				public static int CLASS_PWD_INDEX = 1;
				public static int HOSTNAME_INDEX = 2;
				public static int IPADDRESS_INDEX = 3;
				public static int ROOMNUM_INDEX = 4;


				public class AckStatus
				{
					public static string Found = "OK";
					public static string NotFound = "NF";
				
					public AckStatus()
					{
					}
				}

				public QueryAck()
				{

				}
			}


		}//Protocol

	}//Class
}
