/*
 * Builds DELETE statements for seven tables and runs them through the connection manager held by
 * the TelreTorDatabase singleton. Each parameterless Delete overload passes an empty string, which
 * its criteria overload reads as "no WHERE clause", so every row of that table is removed.
 * Otherwise the criteria text is appended after WHERE exactly as given. Every statement goes
 * through ExecuteNonQuery, and the Delete methods discard the count it returns. Instances come
 * only from the internal Create factory, because the constructor is private.
 */
using System;

using System.Data.SqlClient;


namespace TelreTor.Services
{
	/// <summary>
	/// Summary description for TableOps.
	/// </summary>
	public sealed class TableOps
	{
		#region Construction/Destruction

		private TableOps() { }
		~TableOps() { }

		#endregion //Construction/Destruction		

		#region Table Access Layer #2 (TAL-2) Methods

		/// <summary>
		/// Reads the singleton's manager on every access, so a manager replaced or disconnected
		/// later is seen by the next call.
		/// </summary>
		private SysLib.Components.ConnectionManager DbManager
		{
			get
			{
				return TelreTorDatabase.Instance.DbManager;
			}
		}
		
		#region Data Manipulation

		public int ExecuteNonQuery(string commandText)
		{
			// -1 is returned when there is no manager or it is not connected, and nothing is
			// executed in that case.
			Int32 result = -1;
			if (DbManager != null &&
				DbManager.IsConnected)
			{
				result = (Int32)DbManager.ExecuteNonQuery(commandText);
			}

			return result;
		}
		
		
		#region Deletes

		public void DeleteAnswer()
		{
			DeleteAnswer(String.Empty);
		}

		/// <summary>
		/// criteria must be a complete SQL condition, for example "Id = 5", which gives "DELETE
		/// FROM Answer  WHERE Id = 5". The doubled space is harmless.
		/// </summary>
		public void DeleteAnswer(String criteria)
		{
			String commandText = String.Empty;
			
			commandText += "DELETE FROM Answer ";

			// The comparison is against String.Empty only, so an empty string adds no filter and
			// deletes all rows.
			if (criteria != String.Empty)
			{
				commandText += " WHERE " + criteria;
			}

			this.ExecuteNonQuery(commandText);
		}

		public void DeleteRegister()
		{
			DeleteRegister(String.Empty);
		}

		public void DeleteRegister(String criteria)
		{
			String commandText = String.Empty;
			
			commandText += "DELETE FROM Register ";

			if (criteria != String.Empty)
			{
				commandText += " WHERE " + criteria;
			}

			this.ExecuteNonQuery(commandText);
		}

		public void DeleteQuestionItem()
		{
			DeleteQuestionItem(String.Empty);
		}

		public void DeleteQuestionItem(String criteria)
		{
			String commandText = String.Empty;
			
			commandText += "DELETE FROM QuestionItem ";

			if (criteria != String.Empty)
			{
				commandText += " WHERE " + criteria;
			}

			this.ExecuteNonQuery(commandText);
		}

		public void DeleteQuestion()
		{
			DeleteQuestion(String.Empty);
		}

		public void DeleteQuestion(String criteria)
		{
			String commandText = String.Empty;
			
			commandText += "DELETE FROM Question ";

			if (criteria != String.Empty)
			{
				commandText += " WHERE " + criteria;
			}

			this.ExecuteNonQuery(commandText);
		}

		public void DeletePresentation()
		{
			DeletePresentation(String.Empty);
		}

		public void DeletePresentation(String criteria)
		{
			String commandText = String.Empty;
			
			commandText += "DELETE FROM Presentation ";

			if (criteria != String.Empty)
			{
				commandText += " WHERE " + criteria;
			}

			this.ExecuteNonQuery(commandText);
		}

		public void DeleteQuestionPreference()
		{
			DeleteQuestionPreference(String.Empty);
		}

		public void DeleteQuestionPreference(String criteria)
		{
			String commandText = String.Empty;
			
			commandText += "DELETE FROM QuestionPreference ";

			if (criteria != String.Empty)
			{
				commandText += " WHERE " + criteria;
			}

			this.ExecuteNonQuery(commandText);
		}

		public void DeleteQuestionItemPreference()
		{
			DeleteQuestionItemPreference(String.Empty);
		}

		public void DeleteQuestionItemPreference(String criteria)
		{
			String commandText = String.Empty;
			
			commandText += "DELETE FROM QuestionItemPreference ";

			if (criteria != String.Empty)
			{
				commandText += " WHERE " + criteria;
			}

			this.ExecuteNonQuery(commandText);
		}
		
		#endregion //Deletes


		#endregion //Data Manipulation
		
		#endregion //Table Access Layer #2 (TAL-2) Methods


		#region Factory Operations
		
		/// <summary>
		/// This is the only way to get an instance, since the private constructor blocks outside
		/// construction.
		/// </summary>
		internal static TableOps Create()
		{
			return new TableOps();
		}
		
		#endregion	
	}
}
