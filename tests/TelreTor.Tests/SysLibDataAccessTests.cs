using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using SysLib.Components;
using SysLib.DataAccess;
using SysLib.DataAccess.Models.Sql;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// The connection configs beside Access: MySQL (MyODBC) and a DSN against the MariaDB that
    /// .ci/run starts on 127.0.0.1:3306 (database and user telretor_test / telretor, ODBC driver
    /// registered as "MySQL ODBC 3.51 Driver", system DSN TelreTorTest); the SQL models of the
    /// databases that cannot be had here; the SQL Server tasks up to their connection.
    /// </summary>
    public class SysLibDataAccessTests
    {
        private const string Server = "127.0.0.1", Database = "telretor_test", User = "telretor", Password = "telretor", Dsn = "TelreTorTest";
        private const string Table = "SysLibProbe";
        private static readonly string NL = Environment.NewLine;

        /// <summary>
        /// Typed calls run by SqlExecutor: ODBC binds the arguments by position.
        /// </summary>
        public interface IProbeSql
        {
            [SqlImport(CommandType.Text, "SELECT Name, Score FROM SysLibProbe WHERE Id = ?")]
            SingleRow GetProbe(int id);

            [SqlImport(CommandType.Text, "UPDATE SysLibProbe SET Score = ? WHERE Id = ?")]
            int SetScore(decimal score, int id);
        }

        private static ConnectionManager Connect(ConnectionConfig config)
        {
            config.UserName = User;
            config.Password = Password;
            ConnectionManager manager = new ConnectionManager { Config = config };
            string error = null;
            manager.OnException += delegate(object sender, ExecuteExceptionEventArgs e) { error = e.Exception.Message; };
            Assert.True(manager.Connect(), "MariaDB as .ci/run sets it up (127.0.0.1:3306, ODBC driver and DSN) is needed: " + error);
            return manager;
        }

        /// <summary>
        /// The table definition every model writes: a key, a required text, a decimal and, unless
        /// left out, a reference to another table.
        /// </summary>
        private static SqlDDL ProbeTable(string intType, string textType, string decimalType, bool withReference)
        {
            SqlDDL ddl = new SqlDDL();
            SqlDDL.ColumnDef last = ddl.Create.Table(Table).Add.Column("Id", intType).As.PrimaryKey
                .And.Add.Column("Name", textType, 50u).NotNull()
                .And.Add.Column("Score", decimalType, (ushort)10, (ushort)2);
            if (withReference)
            {
                last = last.And.Add.Column("ParentId", intType).References("Parent", "Id");
            }
            last.End();
            return ddl;
        }

        [Fact]
        public void MySQL_ConnectionManager_RunsMySQLModelDdl_AndReadsAndWritesRows()
        {
            ConnectionManager manager = Connect(new MySQLConfig(Server, Database, 3306, "", MySQLDriverVersion.MyODBCv3x51, 30, User, Password, ""));
            try
            {
                manager.ExecuteNonQuery("DROP TABLE IF EXISTS " + Table);
                // MyODBC leaves the native type names to the driver, whose types (SQLGetTypeInfo)
                // include INTEGER, VARCHAR(length) and DECIMAL(precision,scale).
                SqlDDL ddl = ProbeTable("INTEGER", "VARCHAR", "DECIMAL", false);
                ((SqlDDLTable)ddl.Items[0]).Columns[0].AutoGenerateType = SqlColumnGenerateType.AutoIncrement;
                string script = manager.Generate(ddl);
                Assert.Equal(
                    "CREATE TABLE SysLibProbe " + NL + "(" + NL +
                    "    Id INTEGER AUTO_INCREMENT UNIQUE NOT NULL , " + NL +
                    "    Name VARCHAR(50) NOT NULL , " + NL +
                    "    Score DECIMAL(10, 2) NULL " + NL +
                    ") " + NL + "/" + NL +
                    "ALTER TABLE SysLibProbe " + NL +
                    "    ADD CONSTRAINT SysLibProbe_PK" + NL +
                    "       PRIMARY KEY (Id)" + NL + "/" + NL + NL, script);
                foreach (SqlScriptSection section in manager.RunScript(script))
                {
                    Assert.True(section.IsSuccess, section.Script);
                }
                // The database's own tables and views, and no other database's (performance_schema's global_status).
                manager.ExecuteNonQuery("CREATE OR REPLACE VIEW SysLibProbeView AS SELECT Id FROM " + Table);
                List<DbTable> tables = manager.GetTables(null);
                Assert.Contains(tables, t => t.TableName == Table && t.ProviderTableType == "TABLE");
                Assert.Contains(tables, t => t.TableName == "SysLibProbeView" && t.ProviderTableType == "VIEW");
                Assert.DoesNotContain(tables, t => t.TableName == "global_status");

                ConnectionFactory factory = manager.Config.ConnectionFactory;
                foreach (object[] row in new[] { new object[] { 1, "Ann", 12.5m }, new object[] { 2, "Bob's", 7m } })
                {
                    DbCommand insert = factory.CreateCommand(manager.DbConnection, null);
                    insert.CommandText = "INSERT INTO " + manager.Config.Model.Formatter.FormatTableName(Table) + " (Id, Name, Score) VALUES (?, ?, ?)";
                    insert.Parameters.Add(factory.CreateParameter("Id", row[0]));
                    insert.Parameters.Add(factory.CreateParameter("Name", row[1]));
                    insert.Parameters.Add(factory.CreateParameter("Score", row[2]));
                    Assert.Equal(1, (int)manager.ExecuteNonQuery(insert));
                }
                Assert.Equal(1, (int)manager.ExecuteNonQuery("UPDATE SysLibProbe SET Score = Score * 2 WHERE Id = 2"));
                Assert.True(manager.ExecuteNonQuery("INSERT INTO SysLibProbe (Id, Name) VALUES (1, 'again')").HasException, "the key refuses a second 1");
                Assert.Equal(1, (int)manager.ExecuteNonQuery("INSERT INTO SysLibProbe (Name) VALUES ('Cy')"));

                manager.Disconnect();
                Assert.True(manager.Connect());
                DataTable rows = manager.Query("SELECT Id, Name, Score FROM SysLibProbe ORDER BY Id");
                Assert.Equal(3, rows.Rows.Count);
                Assert.Equal(3, rows.Rows[2]["Id"]);
                Assert.Equal("Bob's", rows.Rows[1]["Name"]);
                Assert.Equal(14m, rows.Rows[1]["Score"]);
                Assert.Equal(12.5m, rows.Rows[0]["Score"]);

                // A typed call through SqlExecutor on the manager's connection.
                IProbeSql sql = SqlExecutor<IProbeSql>.Create(manager);
                Assert.Equal(1, sql.SetScore(3.25m, 1));
                SingleRow probe = sql.GetProbe(1);
                Assert.Equal("Ann", probe.Rows[0]["Name"]);
                Assert.Equal(3.25m, probe.Rows[0]["Score"]);
                Assert.Empty(sql.GetProbe(99).Rows);
            }
            finally
            {
                manager.ExecuteNonQuery("DROP VIEW IF EXISTS SysLibProbeView");
                manager.ExecuteNonQuery("DROP TABLE IF EXISTS " + Table);
                manager.Disconnect();
            }
        }

        [Fact]
        public void Dsn_ConnectsThroughTheRegisteredDataSource_ListedByTheDriverManager()
        {
            Assert.Contains(Dsn, DataSourceUtils.GetSystemDSNs());
            Assert.Contains("MySQL ODBC 3.51 Driver", DataSourceUtils.GetDrivers());

            ConnectionManager manager = Connect(new DSNConfig(DSNType.SystemDSN, "", Dsn, 30, User, Password, ""));
            try
            {
                Assert.Equal("DSN=TelreTorTest;UID=telretor;PWD=telretor;", manager.Config.GetConnectionString());
                Assert.Equal(Database, manager.ExecuteScalar("SELECT DATABASE()").Result);
                manager.ExecuteNonQuery("CREATE TEMPORARY TABLE DsnProbe (Id INTEGER, Name VARCHAR(20))");
                Assert.Equal(2, (int)manager.ExecuteNonQuery("INSERT INTO DsnProbe VALUES (1, 'a'), (2, 'b')"));
                Assert.Equal(2L, Convert.ToInt64(manager.ExecuteScalar("SELECT COUNT(*) FROM DsnProbe").Result));
            }
            finally
            {
                manager.Disconnect();
            }
        }

        [Fact]
        public void Models_WriteCreateTableAndDml_AsEachDatabaseTakesIt()
        {
            string[] notNull = { " NOT NULL , ", " NOT NULL , ", " NULL , ", " NULL " };
            string ansiDml = "INSERT INTO SysLibProbe (Name) VALUES (@Name) -- SysLibProbe.Score = '05/03/2024 14:03:09'";
            var cases = new[]
            {
                Tuple.Create(new SqlServerConfig().Model, true, notNull,
                    "INSERT INTO [SysLibProbe] ([Name]) VALUES (@Name) -- [SysLibProbe].[Score] = '2024-03-05 14:03:09'"),
                Tuple.Create(new OracleDirectConfig().Model, false, notNull,
                    "INSERT INTO SysLibProbe (Name) VALUES (:Name) -- SysLibProbe.Score = to_date('05/03/2024 14:03:09', 'dd/MM/yyyy HH24:mi:ss')"),
                // Oracle through OLE DB: its own DDL formatter, the OLE DB parameter names.
                Tuple.Create((SqlModel)new OracleSqlModel(new OracleDirectConfig()), false, notNull,
                    "INSERT INTO SysLibProbe (Name) VALUES (@Name) -- SysLibProbe.Score = to_date('05/03/2024 14:03:09', 'dd/MM/yyyy HH24:mi:ss')"),
                Tuple.Create(new InfomixConfig().Model, false, notNull, ansiDml),
                Tuple.Create(new DBFConfig().Model, false, notNull, ansiDml),
                Tuple.Create(new UDLConfig().Model, false, notNull, ansiDml),
                Tuple.Create(new MsAccessConfig().Model, true, notNull,
                    "INSERT INTO [SysLibProbe] ([Name]) VALUES (@Name) -- [SysLibProbe].[Score] = #05/Mar/2024 14:03:09#"),
                Tuple.Create(new DSNConfig().Model, false, notNull, ansiDml),
                Tuple.Create((SqlModel)new TextFileSqlModel(new DBFConfig()), false, notNull, ansiDml),
            };
            foreach (var c in cases)
            {
                SqlModel model = c.Item1;
                DbTypeNames n = model.DbTypeNames;
                Func<string, string> q = name => c.Item2 ? "[" + name + "]" : name;
                var types = new List<DbProviderDataType>
                {
                    new DbProviderDataType { TypeName = n.Int, Nullable = DbProviderDataTypeNullable.AllowNull },
                    new DbProviderDataType { TypeName = n.VarChar, CreateParameters = "max length", Nullable = DbProviderDataTypeNullable.AllowNull },
                    new DbProviderDataType { TypeName = n.Decimal, CreateParameters = "precision,scale", Nullable = DbProviderDataTypeNullable.AllowNull },
                };
                // Oracle names integers and decimals NUMBER alike: the first type of the name wins.
                string score = n.Decimal == n.Int ? n.Decimal : n.Decimal + "(10, 2)";
                string[] tails = c.Item3;
                string expected =
                    "CREATE TABLE " + q(Table) + " " + NL + "(" + NL +
                    "    " + q("Id") + " " + n.Int + tails[0] + NL +
                    "    " + q("Name") + " " + n.VarChar + "(50)" + tails[1] + NL +
                    "    " + q("Score") + " " + score + tails[2] + NL +
                    "    " + q("ParentId") + " " + n.Int + tails[3] + NL + ") " + NL + "/" + NL +
                    "ALTER TABLE " + q(Table) + " " + NL + "    ADD CONSTRAINT " + q("SysLibProbe_PK") + NL +
                    "       PRIMARY KEY (" + q("Id") + ")" + NL + "/" + NL +
                    "ALTER TABLE " + q(Table) + " " + NL + "    ADD CONSTRAINT " + q("SysLibProbe_Parent_FK") + NL +
                    "       FOREIGN KEY " + NL + "         (" + q("ParentId") + ") " + NL +
                    "        REFERENCES " + q("Parent") + NL + "         (" + q("Id") + ")" + NL + "/" + NL + NL +
                    "-- " + c.Item4 + " -- select Max(Id) from " + q(Table) + " where (ParentId = 1)";
                SqlValueFormatter f = model.Formatter;
                string text = model.Generate(ProbeTable(n.Int, n.VarChar, n.Decimal, true), types) + "-- " +
                    "INSERT INTO " + f.FormatTableName(Table) + " (" + f.FormatColumnName("Name") + ") VALUES (" + f.FormatParameterName("Name") + ")" +
                    " -- " + f.FormatColumnName(Table, "Score") + " = " + f.ToSqlString(new DateTime(2024, 3, 5, 14, 3, 9)) +
                    " -- " + model.Config.SelectMax(Table, new[] { "ParentId" }, new[] { "1" }, "Id", "");
                Assert.Equal(expected.Replace(" " + NL, "~" + NL), text.Replace(" " + NL, "~" + NL));
            }
        }

        [Fact]
        public void SqlServerTasks_WithoutAServer_ReportIt_AndLeaveTheConfigAsItWas()
        {
            // No SQL Server can be had: nothing listens on port 1, so the attach task's connect fails.
            SqlServerConfig config = new SqlServerConfig { ServerName = "127.0.0.1,1", DatabaseName = "Shop", TimeOut = 2 };
            ConnectionManager manager = new ConnectionManager { Config = config };
            DbTask attach = config.GetTasks()[0];
            SqlServerAttachDatabaseParameter parameter = (SqlServerAttachDatabaseParameter)attach.GetParameter(manager);
            parameter.DatabaseName = "Shop";
            // A data file that is not here is refused before the task connects to master.
            parameter.PhysicalMDF = Path.Combine(Path.GetTempPath(), "Shop-" + Guid.NewGuid().ToString("N") + ".mdf");
            Assert.Equal("MDF File Not Exists", attach.Execute(manager, parameter).ResultText);
            Assert.Equal("Shop", config.DatabaseName);
            File.WriteAllBytes(parameter.PhysicalMDF, new byte[0]);
            DbTaskResult result = attach.Execute(manager, parameter);
            File.Delete(parameter.PhysicalMDF);
            Assert.Equal("Connection is not connected.", result.ResultText);
            Assert.False(result.Completed);
            Assert.Equal("Shop", config.DatabaseName);

            manager.Config = new MySQLConfig();
            Assert.Equal("Invalid Config Type.", new SqlServerSetRecoveryModeTask().Execute(manager, new SqlServerSetRecoveryModeParameter { DatabaseName = "Shop" }).ResultText);
        }
    }
}
