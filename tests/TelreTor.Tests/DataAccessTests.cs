using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using SysLib.Components;
using SysLib.Compressions;
using SysLib.DataAccess;
using TelreTor.Domains.V1;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// An Access database through MsAccessConfig and ConnectionManager (the Access file kept as
    /// SQLite by stubs/AccessDb), with rows written through ORM domain objects and through plain
    /// Access SQL; and a .7z archive through SevenZipManager.
    /// </summary>
    public class DataAccessTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "TelreTorData-" + Guid.NewGuid().ToString("N"));
        private readonly string _file;
        private readonly ConnectionManager _manager = new ConnectionManager();

        public DataAccessTests()
        {
            Directory.CreateDirectory(_dir);
            _file = Path.Combine(_dir, "test.mcdb2");
            File.WriteAllBytes(_file, new byte[0]);
            _manager.Config = new MsAccessConfig { FileName = _file, AutoDetectBroken = false };
            _manager.ShareConnection = true;
        }

        public void Dispose()
        {
            _manager.Disconnect();
            Directory.Delete(_dir, true);
        }

        private void CreateAnswerTable()
        {
            Assert.True(_manager.Connect());
            ExecuteResult<int> created = _manager.ExecuteNonQuery(
                "CREATE TABLE [Answer] ([AnswerID] COUNTER PRIMARY KEY, [QuestionRowID] TEXT(50), [RegisterRowID] TEXT(50), " +
                "[AnswerValue] LONG, [CreateDate] DATETIME, [EditDate] DATETIME)");
            Assert.False(created.HasException, created.HasException ? created.Exception.Message : null);
        }

        [Fact]
        public void OrmObjects_InsertUpdateSelectDelete_AndStayAfterReconnect()
        {
            CreateAnswerTable();

            Answer first = _manager.Create<Answer>();
            first.QuestionRowID = "Q1";
            first.RegisterRowID = "R1";
            first.AnswerValue = 3;
            first.CreateDate = new DateTime(2024, 3, 5, 14, 3, 9);
            Assert.True(_manager.Insert(first).Result);
            Answer second = _manager.Create<Answer>();
            second.QuestionRowID = "Q1";
            second.RegisterRowID = "R2";
            Assert.True(_manager.Insert(second).Result);
            Assert.True(first.AnswerID > 0);
            Assert.Equal(first.AnswerID + 1, second.AnswerID);

            second.AnswerValue = 7;
            Assert.True(_manager.Update(second).Result);

            _manager.Disconnect();
            Assert.True(_manager.Connect());
            List<Answer> rows = _manager.Select<Answer>("RegisterRowID = 'R2'");
            Assert.Single(rows);
            Assert.Equal(7, rows[0].AnswerValue);
            Assert.Equal(second.AnswerID, rows[0].AnswerID);

            Assert.True(_manager.Delete(rows[0]).Result);
            rows = _manager.Select<Answer>();
            Assert.Single(rows);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 3, 9), rows[0].CreateDate);
        }

        [Fact]
        public void AccessSql_AsTheProgramSendsIt_RunsAndStaysAfterReconnect()
        {
            CreateAnswerTable();
            Assert.Equal(1, (int)_manager.ExecuteNonQuery("INSERT INTO Answer (QuestionRowID, RegisterRowID, AnswerValue) VALUES ('Q1', 'R1', 1)"));
            Assert.Equal(1, (int)_manager.ExecuteNonQuery("INSERT INTO Answer (QuestionRowID, RegisterRowID, AnswerValue) VALUES ('Q2', 'R#1', 2)"));
            Assert.Equal(1, (int)_manager.ExecuteNonQuery(
                "UPDATE Answer " + Environment.NewLine + "   SET AnswerValue = 5, " + Environment.NewLine +
                "       EditDate = #05/Mar/2024 14:03:09# " + Environment.NewLine + " WHERE QuestionRowID = 'Q1' "));

            _manager.Disconnect();
            Assert.True(_manager.Connect());
            // Jet counts as Long (Int32): TelreTorDatabase.HasQuestions tests the type.
            Assert.Equal((object)2, _manager.ExecuteScalar("SELECT COUNT(A.AnswerValue) As Amount FROM Answer A").Result);
            DataTable table = _manager.Query("SELECT AnswerValue, EditDate FROM [Answer] WHERE QuestionRowID = 'Q1'");
            Assert.Equal(5, Convert.ToInt32(table.Rows[0]["AnswerValue"]));
            Assert.Equal(new DateTime(2024, 3, 5, 14, 3, 9), Convert.ToDateTime(table.Rows[0]["EditDate"]));
            Assert.Equal("R#1", _manager.ExecuteScalar("SELECT RegisterRowID FROM Answer WHERE QuestionRowID = 'Q2'").Result);

            Assert.Equal(2, (int)_manager.ExecuteNonQuery("Delete * From Answer"));
            Assert.Empty((List<Answer>)_manager.Select<Answer>());
        }

        [Fact]
        public void BadSql_ComesBackAsResultException_NotThrown()
        {
            CreateAnswerTable();
            ExecuteResult<int> result = _manager.ExecuteNonQuery("UPDATE NoSuchTable SET X = 1");
            Assert.True(result.HasException);
            Assert.False(new ConnectionManager { Config = new MsAccessConfig { FileName = Path.Combine(_dir, "missing.mdb") } }.Connect());
        }

        [Fact]
        public void Script_RunsSectionBySection_AndReportsEachOutcome()
        {
            CreateAnswerTable();
            List<SqlScriptSection> sections = _manager.RunScript(
                "INSERT INTO Answer (QuestionRowID, AnswerValue) VALUES ('Q1', 1)\nGO\n" +
                "INSERT INTO NoSuchTable (X) VALUES (1)\nGO\n" +
                "SELECT AnswerValue FROM Answer\nGO\n");
            Assert.Equal(3, sections.Count);
            Assert.True(sections[0].IsSuccess);
            Assert.Equal(1, sections[0].Result);
            Assert.False(sections[1].IsSuccess);
            Assert.Equal(SqlScriptType.Query, sections[2].ScriptType);
            Assert.Equal(1, sections[2].As<DataTable>().Rows.Count);
        }

        [Fact]
        public void SevenZipArchive_Decompresses_NextToItself()
        {
            string archive = Path.Combine(_dir, "sample.7z");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "sample.7z"), archive);
            SevenZipManager.Decompress(archive);
            Assert.Equal("TelreTor 7-Zip test\n", File.ReadAllText(Path.Combine(_dir, "sample.txt")));
        }
    }
}
