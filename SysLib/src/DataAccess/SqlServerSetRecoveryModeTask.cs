/*
 * Sets a SQL Server database's recovery model as a DbTask. GetParameter supplies the parameter
 * type that Execute expects. Execute validates the parameter and connection, builds one batch that
 * switches to master, alters the recovery model and switches back, then runs it through
 * ExecuteNonQuery. Failures come back as DbTaskResult messages rather than exceptions.
 */
using System;
using SysLib.Components;

namespace SysLib.DataAccess
{
	public class SqlServerSetRecoveryModeTask : DbTask
	{
		#region Constructor & Destructor
		public SqlServerSetRecoveryModeTask()
		{
		}
		~SqlServerSetRecoveryModeTask()
		{
		}
		#endregion
		#region Implement DbTask
		public override DbTaskParameter GetParameter(ConnectionManager manager)
		{
			return new SqlServerSetRecoveryModeParameter();
		}
		public override DbTaskResult Execute(SysLib.Components.ConnectionManager manager, DbTaskParameter parameter)
		{
			// Checks run in this order and the first failure wins, so a null parameter is reported
			// even when the manager is also null.
			if (parameter == null)
				return new DbTaskResult("No Parameters.");

			if (!(parameter is SqlServerSetRecoveryModeParameter))
				return new DbTaskResult("Parameter Type is not match.");

			if (!parameter.IsValid())
				return new DbTaskResult("Invalid Parameter.");

			if (manager == null)
				return new DbTaskResult("Not Assigned Connection.");

			if (manager.Config == null)
				return new DbTaskResult("Not Assigned Config.");

			if (!(manager.Config is SqlServerConfig))
				return new DbTaskResult("Invalid Config Type.");

			if (!manager.IsConnected)
				return new DbTaskResult("Connection is not connected.");

			string recoverModeValue = string.Empty;
			SqlServerSetRecoveryModeParameter p = parameter as SqlServerSetRecoveryModeParameter;

			//// 3. Database Name
			string databaseParameter = QuoteName(p.DatabaseName.Trim());

			//// 4. Recovery Mode
			if (p.Mode == SqlServerRecoveryMode.Simple)
			{
				recoverModeValue = "SIMPLE";
			}
			else if (p.Mode == SqlServerRecoveryMode.BulkLog)
			{
				recoverModeValue = "BULK_LOGGED";
			}
			else //// 전체 보관 모드
			{
				// Any mode other than Simple or BulkLog falls through to FULL.
				recoverModeValue = "FULL";
			}
			
			//// 이제 만들자.
			string commandText = "";

			// The final USE returns the connection to the configured database so later commands on
			// this manager don't run in master. For database "Sales" with Simple mode: "USE
			// master;ALTER DATABASE [Sales] SET RECOVERY SIMPLE;USE [Sales];".
			commandText += "USE master"; //// 여기가 중요.
			commandText += ";";
			commandText += "ALTER DATABASE " + databaseParameter + " SET RECOVERY " + recoverModeValue;
			commandText += ";";
			commandText += "USE " + QuoteName((manager.Config as SqlServerConfig).DatabaseName); //// 원본 Database로 다시 초기화를 해둬야 한다.
			commandText += ";";

			bool result = false;
			try
			{
 				ExecuteResult<int> r = manager.ExecuteNonQuery(commandText);

				// A reported exception and a thrown one both yield an "incompleted" message
				// carrying the exception text.
				if (r.HasException)
				{
					result = false;
					return new DbTaskResult("Set recover mode incompleted : " + r.Exception.Message);
				}
				else
				{
					result = true;
				}
			}
			catch (Exception ex)
			{
				return new DbTaskResult("Set recover mode incompleted : " + ex.Message);
			}

			if (result)
			{
				return new DbTaskResult("Set recover mode completed : ", true);
			}
			else
			{
				return new DbTaskResult("Set recover mode incompleted.");
			}
		}
		#endregion
		#region Static Methods & Properties
		/// <summary>
		/// DbTask 이름을 반환한다.
		/// </summary>
		public static string TaskName
		{
			get { return "Set recover mode"; }
		}
		/// <summary>
		/// DbTask 객체를 생성한다.
		/// </summary>
		public static DbTask Create()
		{
			return new SqlServerSetRecoveryModeTask();
		}
		#endregion
		#region Helper Methods
		/// <summary>
		/// Database 이름을 대괄호로 감싸고 내부의 ']' 문자를 이스케이프한다.
		/// </summary>
		private static string QuoteName(string name)
		{
			// Null yields an empty string. One outer bracket pair is stripped, then inner ']' is
			// doubled, so "[a]b]" becomes "[a]]b]".
			if (name == null)
				return string.Empty;

			string value = name.Trim();

			if (value.StartsWith("["))
				value = value.Substring(1);

			if (value.EndsWith("]"))
				value = value.Substring(0, value.Length - 1);

			return "[" + value.Replace("]", "]]") + "]";
		}
		#endregion
	}
}
