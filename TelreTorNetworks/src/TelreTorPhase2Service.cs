/*
 * Wire format for the client protocol. Each nested class gives a command string, the number of
 * fields after it, and each field's position; TelreTorPhase2ProtocolProcesser reads these values.
 */
namespace TelreTor.Networks
{
	public class TelreTorPhase2Service
	{
		public TelreTorPhase2Service()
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
				/// Request form is
				/// "REG_CLI_CMD|password|address|card|gender|first|last|ip|instance"; the address
				/// may be "-" to ask for a new one.
				/// </summary>
				public static string Command = "REG_CLI_CMD";
				/// <summary>
				/// Counts the eight fields after the command word; a request with any other count
				/// is ignored.
				/// </summary>
				public static int NoOfParameter = 8;

				public static int CLASS_PWD_INDEX = 0;
				public static int ADDRESS_INDEX = 1;
				public static int CARDID_INDEX = 2;
				public static int GENDER_INDEX = 3;
				public static int FIRSTNAME_INDEX = 4;
				public static int LASTNAME_INDEX = 5;
				public static int CLIENT_IP_INDEX = 6;
				public static int INSTANCE_ID_INDEX = 7;

				public Register()
				{
				}
			}

			public sealed class RegisterAck
			{
				/// <summary>
				/// The ack carries status, password and the resolved address, for example
				/// "REG_CLI_ACK|OK|pwd|5".
				/// </summary>
				public static string Command = "REG_CLI_ACK";
				public static int NoOfParameter = 3;

				public static int STATUS_INDEX = 0;
				public static int CLASS_PWD_INDEX = 1;
				public static int ADDRESS_INDEX = 2;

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

			public sealed class Answer
			{
				/// <summary>
				/// Request form is "ANS_CLI_CMD|password|address|answer|ip|instance".
				/// </summary>
				public static string Command = "ANS_CLI_CMD";
				public static int NoOfParameter = 5;

				public static int CLASS_PWD_INDEX = 0;
				public static int ADDRESS_INDEX = 1;
				public static int ANSWER_INDEX = 2;
				public static int CLIENT_IP_INDEX = 3;
				public static int INSTANCE_ID_INDEX = 4;


				public Answer()
				{
				}
			}

			public sealed class AnswerAck
			{
				public static string Command = "ANS_CLI_ACK";
				public static int NoOfParameter = 3;

				public static int STATUS_INDEX = 0;
				public static int CLASS_PWD_INDEX = 1;
				public static int ADDRESS_INDEX = 2;


				/// <summary>
				/// "FL" covers both a wrong password and answering being disabled.
				/// </summary>
				public class AckStatus
				{
					public static string OK = "OK";
					public static string Failed = "FL";

					public AckStatus()
					{
					}

				}

				public AnswerAck()
				{
				}
			}
		}
	}
}
