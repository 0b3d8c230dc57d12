/*
 * Defines parameter objects for SQL Server maintenance work (restore, attach, detach, shrink and
 * recovery mode), along with attach and detach tasks that use them. Each parameter exposes its
 * settings as properties whose attributes let a property grid show, group and edit them, and its
 * IsValid decides whether a task may run. A task's GetParameter hands out a blank parameter of the
 * matching type for the caller to fill in. Execute then checks that parameter, then the connection
 * manager and its config, builds an EXECUTE statement, runs it through manager.ExecuteNonQuery and
 * reports the outcome as a DbTaskResult. Static TaskName and Create give each task a display name
 * and a factory.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Data.OracleClient;
using System.Data.SqlClient;
using SysLib.Components;

namespace SysLib.DataAccess
{
    /// <summary>
    /// Database Task Parameter of Restore Database
    /// </summary>
    public class SqlServerRestoreDatabaseParameter : DbTaskParameter
    {
        string _databaseName = "";
        string _backupFileName = "";
        /// <summary>
        /// The account starts as "NETWORK SERVICE" rather than empty, and IsValid never looks at
        /// it, so an unchanged or cleared account still passes validation.
        /// </summary>
        string _accountName="NETWORK SERVICE";
        public SqlServerRestoreDatabaseParameter()
        {}
        ~SqlServerRestoreDatabaseParameter()
        {}

        /// <summary>
        /// Check is Valid Parameter
        /// </summary>
        /// <returns>Valid Parameter return True</returns>
        public override bool IsValid()
        {
            // Only the database name and the backup file name are required; either one being empty
            // makes the parameter invalid.
            if (_databaseName.Length <= 0) return false;
            if (_backupFileName.Length <= 0) return false;
            return true;
        }

        /// <summary>
        /// DefaultValue only tells the designer which value counts as unchanged; the fields get
        /// their starting values from their own initializers.
        /// </summary>
        [DefaultValue(""),
        Category("Parameter"),
        Description("Get/Set Database Name to Restore")]
        public string DatabaseName
        {
            get { return _databaseName; }
            set { _databaseName = value; }
        }

        /// <summary>
        /// The Editor attribute gives the property grid a file-picking editor for this path instead
        /// of a plain text box.
        /// </summary>
        [DefaultValue(""),
        Category("Parameter"),
        Description("Get/Set Backup File Name"),
        Editor(typeof(SysLib.DataAccess.Design.OpenBAKFileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]        
        public string BackupFileName
        {
            get { return _backupFileName; }
            set { _backupFileName = value; }
        }

        [Category("Parameter"),
        Description("Get/Set Account's Name to grant full access. Required if use SQLEXPRESS.")]        
        public string Account
        {
            get { return _accountName; }
            set { _accountName = value; }
        }
    }

    /// <summary>
    /// Database Task Parameter of Attach Database
    /// </summary>
    public class SqlServerAttachDatabaseParameter : DbTaskParameter
    {
        string _databaseName = "";
        string physicalTargetMDFFile="";
        /// <summary>
        /// The log file is optional: when it is empty or names no existing file, the attach task
        /// falls back to attaching the data file alone.
        /// </summary>
        string physicalTargetLDFFile="";
        public SqlServerAttachDatabaseParameter()
        {}
        ~SqlServerAttachDatabaseParameter()
        {}

        /// <summary>
        /// Check is Valid Parameter
        /// </summary>
        /// <returns>Valid Parameter return True</returns>
        public override bool IsValid()
        {
            if (_databaseName.Length <= 0) return false;
            // Only the name and the MDF path are required; an empty LDF still validates and leads
            // to single-file attach.
            if (physicalTargetMDFFile.Length <= 0) return false;
            return true;
        }

        [DefaultValue(""),
        Category("Parameter"),
        Description("Get/Set Database Name")]
        public string DatabaseName
        {
            get { return _databaseName; }
            set { _databaseName = value; }
        }

        [DefaultValue(""),
        Category("Parameter"),
        Description("Get/Set Physical Master Data File"),
        Editor(typeof(SysLib.DataAccess.Design.OpenMDFFileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]        
        public string PhysicalMDF
        {
            get { return physicalTargetMDFFile; }
            set { physicalTargetMDFFile = value; }
        }

        [DefaultValue(""),
        Category("Parameter"),
        Description("Get/Set Physical Log Data File"),
        Editor(typeof(SysLib.DataAccess.Design.OpenLDFFileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]        
        public string PhysicalLDF
        {
            get { return physicalTargetLDFFile; }
            set { physicalTargetLDFFile = value; }
        }
    }

    /// <summary>
    /// Attaches existing database files to the server, opening its own connection to master when
    /// the manager is not already connected.
    /// </summary>
    public class SqlServerAttachDatabaseTask : DbTask
    {
        /// <summary>
        /// Create SQLServer Database Task
        /// </summary>
        public SqlServerAttachDatabaseTask()
        {}
        ~SqlServerAttachDatabaseTask()
        {}

        /// <summary>
        /// The manager is not used; the caller always gets a new blank attach parameter to fill in
        /// and pass back to Execute.
        /// </summary>
        public override DbTaskParameter GetParameter(SysLib.Components.ConnectionManager manager)
        {
            return new SqlServerAttachDatabaseParameter();
        }

        public override DbTaskResult Execute(SysLib.Components.ConnectionManager manager, DbTaskParameter parameter)
        {
            // Parameter checks run before manager checks, so a bad parameter is reported even when
            // the manager is null.
            if (parameter == null) return new DbTaskResult("No Parameters.");
            if (!(parameter is SqlServerAttachDatabaseParameter)) return new DbTaskResult("Parameter Type is not match.");
            if (!parameter.IsValid()) return new DbTaskResult("Invalid Parameter.");

            if (manager == null) return new DbTaskResult("Not Assigned Connection.");
            if (manager.Config == null) return new DbTaskResult("Not Assigned Config.");
            if (!(manager.Config is SqlServerConfig)) return new DbTaskResult("Invalid Config Type.");

            // The type check above ensures this cast does not yield null.
            SqlServerAttachDatabaseParameter param = (parameter as SqlServerAttachDatabaseParameter);

            // File.Exists checks the path as this process sees it, while the attach statement
            // resolves the same path on the server. It comes before the connect, so a
            // missing file leaves the connection and the config as they were.
            if (!File.Exists(param.PhysicalMDF)) return new DbTaskResult("MDF File Not Exists");

            // These two values record the caller's state so it can be put back after the attach.
            string currentDatabaseName=string.Empty;
            bool currentConnectedStatus = manager.IsConnected;

            if (!manager.IsConnected)
            {
                // The config's database is switched to master before Connect, so the new
                // connection does not open against the database being attached, which the server
                // does not yet have.
                currentDatabaseName = (manager.Config as SqlServerConfig).DatabaseName;
                (manager.Config as SqlServerConfig).DatabaseName = "master";
                manager.Connect();
            }

            // Reached when the caller's connection was closed and Connect did not succeed; the
            // config gets its own database name back.
            if (!manager.IsConnected)
            {
                (manager.Config as SqlServerConfig).DatabaseName = currentDatabaseName;
                return new DbTaskResult("Connection is not connected.");
            }

            // Single-file mode is picked purely from the file system; for example, PhysicalLDF ""
            // or a path to a missing file gives File.Exists false, so only the MDF is passed.
            bool oneFileMode = false;
            if (!File.Exists(param.PhysicalLDF)) oneFileMode = true;

            string strSQL = "";
            if (oneFileMode)
            {
                // Each value has its single quotes doubled, so a name like O'Brien becomes
                // O''Brien and stays inside its N'...' literal.
                strSQL = "EXECUTE sp_attach_single_file_db @dbname = N'" + param.DatabaseName.Replace("'", "''") + "', @physname = N'" + param.PhysicalMDF.Replace("'", "''") + "'";
            }
            else
            {
                // With both files present, sp_attach_db gets the data file as filename1 and the
                // log file as filename2.
                strSQL = "EXECUTE sp_attach_db @dbname = N'" + param.DatabaseName.Replace("'", "''") + "', @filename1 = N'" + param.PhysicalMDF.Replace("'", "''") + "', @filename2 = N'" + param.PhysicalLDF.Replace("'", "''") + "'";
            }

            // Both failure routes, an exception recorded in the ExecuteResult and one thrown by
            // the call, produce the same message prefix, so a caller cannot tell them apart.
            DbTaskResult result=null;
            try
            {
                ExecuteResult<int> queryResult = manager.ExecuteNonQuery(strSQL);
                if (queryResult.HasException)
                    result = new DbTaskResult("Database attach incompleted : " + queryResult.Exception.Message);
                else
                    result = new DbTaskResult("Database Attached.", true);
            }
            catch (Exception ex)
            {
                result = new DbTaskResult("Database attach incompleted : " + ex.Message);
            }

            // Cleanup happens only when this task opened the connection; an already open
            // connection stays open, and its config was never changed, so nothing needs restoring.
            if (!currentConnectedStatus)
            {
                manager.Disconnect();
                (manager.Config as SqlServerConfig).DatabaseName = currentDatabaseName;
            }
            return result;
        }

        /// <summary>
        /// Static, so the name can be read without creating a task.
        /// </summary>
        static public string TaskName
        {
            get { return "Attach Database"; }
        }

        /// <summary>
        /// Factory returning a new task each call.
        /// </summary>
        static public DbTask Create()
        {
            return new SqlServerAttachDatabaseTask();
        }
    }

    /// <summary>
    /// Database Task Parameter of Detach Database
    /// </summary>
    public class SqlServerDetachDatabaseParameter : DbTaskParameter
    {
        string _dbname = "";
        public SqlServerDetachDatabaseParameter()
        {}
        ~SqlServerDetachDatabaseParameter()
        {}

        /// <summary>
        /// Check is Valid Parameter
        /// </summary>
        /// <returns>Valid Parameter return True</returns>
        public override bool IsValid()
        {
            if (_dbname.Length <= 0) return false;
            return true;
        }

        [DefaultValue(""),
        Category("Parameter"),
        Description("Get/Set Database Name to Detach")]
        public string DatabaseName
        {
            get { return _dbname; }
            set { _dbname = value; }
        }
    }

    /// <summary>
    /// Detaches a database from the server using the manager's current connection.
    /// </summary>
    public class SqlServerDetachDatabaseTask : DbTask
    {
        /// <summary>
        /// Create SQLServer Database Task
        /// </summary>
        public SqlServerDetachDatabaseTask()
        {}
        ~SqlServerDetachDatabaseTask()
        {}

        public override DbTaskParameter GetParameter(SysLib.Components.ConnectionManager manager)
        {
            // As with attach, the manager is ignored and a blank parameter is returned.
            return new SqlServerDetachDatabaseParameter();
        }

        public override DbTaskResult Execute(SysLib.Components.ConnectionManager manager, DbTaskParameter parameter)
        {
            if (parameter == null) return new DbTaskResult("No Parameters.");
            if (!(parameter is SqlServerDetachDatabaseParameter)) return new DbTaskResult("Parameter Type is not match.");
            if (!parameter.IsValid()) return new DbTaskResult("Invalid Parameter.");

            if (manager == null) return new DbTaskResult("Not Assigned Connection.");
            if (manager.Config == null) return new DbTaskResult("Not Assigned Config.");
            if (!(manager.Config is SqlServerConfig)) return new DbTaskResult("Invalid Config Type.");
            // Unlike attach, this task never opens a connection itself, so the caller must connect
            // first.
            if (!manager.IsConnected) return new DbTaskResult("Connection is not connected.");

            SqlServerDetachDatabaseParameter param = (parameter as SqlServerDetachDatabaseParameter);
            string strSQL = "";
            // The batch switches to master first because a database cannot be detached while the
            // session is using it; the session stays in master after the batch finishes.
            strSQL += "USE master";
            strSQL += ";";
            // The database name has its single quotes doubled so it stays within the N'...'
            // literal.
            strSQL += "EXECUTE sp_detach_db @dbname = N'" + param.DatabaseName.Replace("'", "''") + "'";
            strSQL += ";";

            // Errors come back as a failed DbTaskResult rather than as exceptions, and no
            // connection state needs restoring on either path.
            try
            {
                ExecuteResult<int> queryResult = manager.ExecuteNonQuery(strSQL);
                if (queryResult.HasException)
                    return new DbTaskResult("Detach database incompleted : " + queryResult.Exception.Message);
                else
                    return new DbTaskResult("Detach database Completed", true);
            }
            catch (Exception ex)
            {
                return new DbTaskResult("Detach database incompleted : " + ex.Message);
            }
        }

        static public string TaskName
        {
            get { return "Detach Database"; }
        }

        static public DbTask Create()
        {
            return new SqlServerDetachDatabaseTask();
        }
    }

    /// <summary>
    /// Database Task Parameter of Shrink Database
    /// </summary>
    public class SqlServerShrinkDatabaseParameter : DbTaskParameter
    {
        string _dbname = "";
        /// <summary>
        /// The shrink size starts at 10.
        /// </summary>
        int _size = 10;
        public SqlServerShrinkDatabaseParameter()
        {}
        ~SqlServerShrinkDatabaseParameter()
        {}

        /// <summary>
        /// Check is Valid Parameter
        /// </summary>
        /// <returns>Valid Parameter return True</returns>
        public override bool IsValid()
        {
            if (_dbname.Length <= 0) return false;
            // IsValid also clamps the size, so the size alone never makes it fail: ShrinkToSize -5
            // or 0 becomes 1 and validation returns true, and 1 stays 1.
            if (_size <= 1) _size = 1;
            return true;
        }

        [DefaultValue(""),
        Category("Parameter"),
        Description("Get/Set Database Name to Shrink")]
        public string DatabaseName
        {
            get { return _dbname; }
            set { _dbname = value; }
        }

        [DefaultValue(10),
        Category("Parameter"),
        Description("Get/Set Shrink Size")]
        public int ShrinkToSize
        {
            get { return _size; }
            set { _size = value; }
        }
    }

    /// <summary>
    /// Database Task Parameter of Change Recovery Mode
    /// </summary>
    public class SqlServerSetRecoveryModeParameter : DbTaskParameter
    {
        /// <summary>
        /// Until Mode is set, the field holds the enum's zero value.
        /// </summary>
        SqlServerRecoveryMode _mode;
        string _dbname = "";
        public SqlServerSetRecoveryModeParameter()
        {}
        ~SqlServerSetRecoveryModeParameter()
        {}

        /// <summary>
        /// Check is Valid Parameter
        /// </summary>
        /// <returns>Valid Parameter return True</returns>
        public override bool IsValid()
        {
            // Only the database name is checked, so any recovery mode is accepted.
            if (_dbname.Length <= 0) return false;
            return true;
        }

        [DefaultValue(""),
        Category("Parameter"),
        Description("Get/Set Database Name to Change Recovery Mode.")]
        public string DatabaseName
        {
            get { return _dbname; }
            set { _dbname = value; }
        }

        /// <summary>
        /// The DefaultValue attribute affects only how the property grid shows the property; it
        /// does not assign the field.
        /// </summary>
        [DefaultValue(SqlServerRecoveryMode.Simple),
        Category("Parameter"),
        Description("Get/Set Recovery Mode.")]
        public SqlServerRecoveryMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
    }

}
