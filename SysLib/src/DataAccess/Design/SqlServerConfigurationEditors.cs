/*
 * Provides property-grid editing support for SQL Server connection settings: a type converter that
 * names the configuration's properties, file dialogs filtered to backup, data and log files, and
 * two drop-down lists. The computer list is built from fixed local entries plus whatever network
 * discovery returns. The database list opens a connection from the configuration's own connection
 * factory and connection string, runs a catalog procedure and fills the list with one name per
 * row. Every failure in either list is swallowed, so the user sees a partial or empty list rather
 * than an error.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SysLib.Design;

using SysLib.Networks;
using System.Data;

namespace SysLib.DataAccess.Design
{
	/// <summary>
	/// Represents TypeConvetert Class for SqlServerConfig SQL Server
	/// </summary>
	internal class SqlServerConfigTypeConverter : CoreTypeConverter
	{
		protected override Type ObjectType
		{
			get { return typeof(SqlServerConfig); }
		}
		/// <summary>
		/// A new array is built on every read, and the names keep the order written here.
		/// </summary>
		protected override string[] Properties
		{
			get { return new string[] {	"ServerName", 
											"DatabaseName", 
											"AuthenticationMode", 
											"SqlServerVersion", 
											"PersistSecurityMode", 
											"TimeOut", 
											"UserName", 
											"Password", 
											"ExtendConnectionString", }; }
		}
	}
	/// <summary>
	/// Represents Bak File Editor
	/// </summary>
	public class OpenBAKFileNameEditor : FileNameEditor
	{
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			base.InitializeDialog(openFileDialog);
            // Filter text is description|pattern pairs, so this offers two choices with the
            // backup-file pattern listed first.
            openFileDialog.Filter = "Bak Files (*.bak)|*.bak|All Files (*.*)|*.*";
		}

	}
	/// <summary>
	/// Represents Save Bak File Editor
	/// </summary>
    public class SaveBAKFileNameEditor : SaveFileEditor
	{
		protected override void InitializeDialog(SaveFileDialog saveFileDialog)
		{
			base.InitializeDialog(saveFileDialog);
			// Same filter pairs as the open editor, so reading and writing backups offer the same
			// choices.
			saveFileDialog.Filter = "Bak Files (*.bak)|*.bak|All Files (*.*)|*.*";
		}
	}
	/// <summary>
	/// Represents MDF File Editor
	/// </summary>
	public class OpenMDFFileNameEditor : FileNameEditor
	{
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			base.InitializeDialog(openFileDialog);
            openFileDialog.Filter = "MDF Files (*.mdf)|*.mdf|All Files (*.*)|*.*";
		}
	}
	/// <summary>
	/// Represents LDF File Editor
	/// </summary>
	public class OpenLDFFileNameEditor : FileNameEditor
	{
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			base.InitializeDialog(openFileDialog);
            openFileDialog.Filter = "LDF Files (*.ldf)|*.ldf|All Files (*.*)|*.*";
		}
	}
	/// <summary>
	/// Represents Save MDF File Editor
	/// </summary>
	public class SaveMDFFileNameEditor : SaveFileEditor
	{
		protected override void InitializeDialog(SaveFileDialog saveFileDialog)
		{
			base.InitializeDialog(saveFileDialog);
			saveFileDialog.Filter = "MDF Files (*.mdf)|*.mdf|All Files (*.*)|*.*";
		}
	}
	/// <summary>
	/// Represents Save LDF File Editor
	/// </summary>
	public class SaveLDFFileNameEditor : SaveFileEditor
	{
		protected override void InitializeDialog(SaveFileDialog saveFileDialog)
		{
			base.InitializeDialog(saveFileDialog);
            saveFileDialog.Filter = "LDF Files (*.ldf)|*.ldf|All Files (*.*)|*.*";
		}
	}
	/// <summary>
	/// Represents Network Computer Editor
	/// </summary>
	public class NetworkConputerNameEditor : CustomDropDownPropertyEditor
	{
		/// <summary>
		/// The list always starts with "(local)" and the upper-cased local host name, followed by
		/// discovered computers.
		/// </summary>
		protected override void SetEditorProps(object editingInstance, ListBox editor)
		{
			editor.Items.Clear();

			editor.Items.Add("(local)");
			editor.Items.Add( NetworkUtils.GetLocalHostName().ToUpper() );

			// Discovery errors are swallowed, leaving only the two local entries.
			try
			{
				List<String> arrNames = NetworkUtils.FindNetworkComputers();
				if (arrNames != null && arrNames.Count > 0)
				{
					foreach (string machineName in arrNames)
					{
						// Names are upper-cased before the check, so discovery results differing
						// only in case collapse to one entry; for example "srv1" and "SRV1" yield
						// a single "SRV1", and a result matching the local host name is skipped.
						if (editor.Items.Contains(machineName.ToUpper()) == false)
						{
							editor.Items.Add(machineName.ToUpper());
						}
					}
				}
			}
			catch { }
		}
	}
	/// <summary>
	/// Represents SQL Server Database list editor 
	/// </summary>
	public class SqlServerDatabaseNameEditor : CustomDropDownPropertyEditor
	{
		/// <summary>
		/// Opens a connection, runs sp_databases, adds each DATABASE_NAME to the list, then
		/// disposes reader, command and connection in that order.
		/// </summary>
		protected override void SetEditorProps(object editingInstance, ListBox editor)
		{
			editor.Items.Clear();
			// Exact type comparison, so an instance of a class derived from SqlServerConfig gets
			// an empty list.
			if (editingInstance.GetType() == typeof(SqlServerConfig))
			{
				SqlServerConfig l_sqlConfig = (SqlServerConfig)editingInstance;
				if (l_sqlConfig != null && l_sqlConfig.ConnectionFactory != null)
				{
                    DbConnection conn = l_sqlConfig.ConnectionFactory.CreateConnection();
					if (conn == null)
					{
						return;
					}

					// Open errors are swallowed here; the state check below decides whether to
					// continue.
					try
					{
						conn.ConnectionString = l_sqlConfig.GetConnectionString();
						conn.Open();
					}
					catch { }
					// Any connection not in the Open state is closed, disposed and abandoned,
					// leaving the list empty.
					if (conn != null && conn.State != ConnectionState.Open)
					{
						try
						{
							conn.Close();
							conn.Dispose();
							conn = null;
						}
						catch { }
						return;
					}

					DbCommand cmd = l_sqlConfig.ConnectionFactory.CreateCommand(conn, null);
					if (cmd != null)
					{
						// Timeout is in seconds.
						cmd.CommandTimeout = 30;
						cmd.CommandText = "exec sp_databases";
						IDataReader _reader = null;
						try
						{
							_reader = cmd.ExecuteReader();
						}
						catch { }
						if (_reader != null)
						{
							try
							{
								// If reading fails midway, names already added stay in the list.
								while (_reader.Read())
								{
									string l_strDB = _reader["DATABASE_NAME"].ToString();
									editor.Items.Add(l_strDB);
								}
							}
							catch { }
						}
						if (_reader != null)
						{
							try
							{
								_reader.Close();
								_reader.Dispose();
							}
							catch { }
						}
						_reader = null;
					}
					if (cmd != null)
					{
						try
						{
							cmd.Dispose();
						}
						catch { }
					}
					cmd = null;

					if (conn != null)
					{
						try
						{
							conn.Close();
							conn.Dispose();	
						}
						catch { }
					}
					conn = null;
				}
			}
		}
	}
}
