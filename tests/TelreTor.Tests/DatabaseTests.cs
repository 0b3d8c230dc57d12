using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using SysLib;
using SysLib.Components;
using SysLib.DataAccess;
using SysLib.IO;
using TelreTor.Configs;
using TelreTor.Domains;
using TelreTor.Services;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// Local application data (where the settings file and classes.mdb live) pointed at a temp
    /// folder for the database tests, through XDG_DATA_HOME, which Mono reads for
    /// SpecialFolder.LocalApplicationData. The singletons that fix their file path when made are
    /// dropped, so they are made again under the temp folder.
    /// </summary>
    public class DatabaseFolder : IDisposable
    {
        private readonly string _oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        public readonly string Root = Path.Combine(Path.GetTempPath(), "TelreTorDb-" + Guid.NewGuid().ToString("N"));

        public DatabaseFolder()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            DropSingletons();
        }

        public void Dispose()
        {
            TelreTorDatabase.Instance.Disconnect(true);
            PasswordManager.Instance.Disconnect();
            DropSingletons();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldDataHome);
            try { Directory.Delete(Root, true); } catch { }
        }

        private static void DropSingletons()
        {
            foreach (Type type in new Type[] { typeof(TelreTorConfigManager), typeof(PasswordManager) })
            {
                type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
    }

    /// <summary>
    /// The three databases through the program's own classes: the project file (TelreTorDatabase),
    /// the settings (TelreTorConfigManager) and the room passwords (PasswordManager), each made
    /// from its embedded template; and the conversion of a v1.7 project file.
    /// </summary>
    public class DatabaseTests : IClassFixture<DatabaseFolder>
    {
        private readonly DatabaseFolder _folder;

        public DatabaseTests(DatabaseFolder folder)
        {
            _folder = folder;
            TelreTorConfigManager.Instance.LoadSettings();
        }

        private string NewFile(string name)
        {
            return Path.Combine(_folder.Root, Guid.NewGuid().ToString("N") + "-" + name);
        }

        private static ConnectionManager Open(string fileName)
        {
            ConnectionManager manager = new ConnectionManager();
            manager.Config = new MsAccessConfig(fileName);
            Assert.True(manager.Connect());
            return manager;
        }

        /// <summary>A clicker 1/7 registered under the name, with answer 2 to the question's first round.</summary>
        private static Register AddRegisterWithAnswer(TelreTorDatabase db, Question question, string fullName)
        {
            Register reg = ObjectFactory.Create<Register>();
            reg.RegisterRowID = Guid.NewGuid().ToString();
            reg.GroupName = "1";
            reg.Address = "7";
            reg.FullName = fullName;
            reg.LastUpdated = DateTime.Now;
            db.AddRegister(reg);
            Answer ans = ObjectFactory.Create<Answer>();
            ans.QuestionRowID = question.QuestionRowID;
            ans.RegisterRowID = reg.RegisterRowID;
            ans.AnswerNo = 1;
            ans.AnswerValue = 2;
            ans.LastUpdated = DateTime.Now;
            db.AddAnswer(ans);
            return reg;
        }

        [Fact]
        public void NewProjectFileKeepsQuestionsItemsRegistersAndAnswers()
        {
            TelreTorDatabase db = TelreTorDatabase.Instance;
            string file = NewFile("project.mcdb2");
            ProjectService.Instance.NewDatabaseFile(file);
            Assert.Equal(file, db.DatabaseFullFileName);
            Assert.True(db.IsConnected);
            Assert.True(db.IsSupportVersion());

            Presentation pres = db.AddPresentation(@"C:\Decks\Quiz.ppt");
            Question question = db.AddQuestion(pres, "Slide2", (short)QuestionType.Single, 0, 30, string.Empty);
            Assert.NotNull(question);
            db.MarkQuestionItem(pres, "Slide2", "Title 1", "Which one?", 0, 0, 0, 0);
            db.MarkChoiceItem(question, "Body 2", "Red", 0, 1, 1, 1);
            db.MarkAnswerItem(question, "Body 2", "Blue", 1, 1, 1, 2);
            db.MarkAnswerItem(question, "Body 2", "Green", 2, 1, 1, 3);

            Register reg = AddRegisterWithAnswer(db, question, "O'Neil");
            Assert.True(db.UpdateAnswer(question.QuestionRowID, reg.RegisterRowID, 1, 3m));
            db.Disconnect();

            db.Connect(file);
            Assert.Equal(@"C:\Decks\Quiz.ppt", db.GetPresentation().PPTFullFileName);
            Question stored = Assert.Single(db.GetQuestions(db.GetPresentation()));
            Assert.Equal("Slide2", stored.SlideName);
            List<QuestionItem> items = db.GetQuestionItems(stored);
            Assert.Equal(new[] { "Which one?", "Red", "Blue", "Green" }, items.ConvertAll(i => i.DisplayText).ToArray());
            // Marking Green as the answer demoted Blue: one correct answer per question.
            Assert.Equal(new[] { (byte)QuestionItemType.Question, (byte)QuestionItemType.Choice, (byte)QuestionItemType.Choice, (byte)QuestionItemType.Answer },
                items.ConvertAll(i => i.ItemType).ToArray());
            Assert.Equal("O'Neil", Assert.Single(db.GetRegisters()).FullName);
            Assert.Equal(3m, db.GetAnswer(stored.QuestionRowID, reg.RegisterRowID, 1).AnswerValue);
            Assert.True(db.HasAnswers(stored.QuestionRowID, 1));
            Assert.False(db.HasAnswers(stored.QuestionRowID, 2));
            Assert.Equal("O'Neil", Assert.Single(db.GetRegisterAnswerView(1)).FullName);
            Assert.Equal(10, db.GetAllTeam().Count);
            db.Disconnect(true);
        }

        [Fact]
        public void FractionalScoresAndAnswersAreStoredUnderACommaDecimalCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                TelreTorDatabase db = TelreTorDatabase.Instance;
                ProjectService.Instance.NewDatabaseFile(NewFile("scores.mcdb2"));
                db.SaveScoreRuleConfig(new ScoreRuleConfig("Standard", 1.5m, 0.5m, 0.25m, "1,2,3"));
                Presentation pres = db.AddPresentation(@"C:\Decks\Quiz.ppt");
                Question question = db.AddQuestion(pres, "Slide2", (short)QuestionType.Single, 0, 30, string.Empty);
                db.MarkQuestionItem(pres, "Slide2", "Title 1", "Which one?", 0, 0, 0, 0);
                db.MarkAnswerItem(question, "Body 2", "Blue", 1, 1, 1, 2);
                db.MarkAnswerItem(question, "Body 2", "Green", 2, 1, 1, 3);
                // Marking Green demoted Blue to the incorrect value.
                Assert.Equal(new[] { 0.25m, 0.5m, 1.5m }, db.GetQuestionItems(question).ConvertAll(i => i.ChoiceValue).ToArray());

                db.SaveScoreRuleConfig(new ScoreRuleConfig("Standard", 2.5m, 0.75m, 1.25m, "1,2,3"));
                db.ApplyDefaultRule(question.QuestionRowID);
                List<QuestionItem> items = db.GetQuestionItems(question);
                Assert.Equal(new[] { 1.25m, 0.75m, 2.5m }, items.ConvertAll(i => i.ChoiceValue).ToArray());
                db.SetChoiceValue(items[1].ItemRowID, 0.125m);
                Assert.Equal(0.125m, db.GetQuestionItems(question)[1].ChoiceValue);

                Register reg = AddRegisterWithAnswer(db, question, "Ann");
                Assert.True(db.UpdateAnswer(question.QuestionRowID, reg.RegisterRowID, 1, 2.5m));
                Assert.Equal(2.5m, db.GetAnswer(question.QuestionRowID, reg.RegisterRowID, 1).AnswerValue);
                db.Disconnect(true);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ProjectFileSavedUnderAnotherNameReopens()
        {
            TelreTorDatabase db = TelreTorDatabase.Instance;
            string file = NewFile("first.mcdb2");
            ProjectService.Instance.NewDatabaseFile(file);
            db.AddPresentation(@"C:\Decks\Saved.ppt");

            string copy = NewFile("second.mcdb2");
            ProjectService.Instance.SaveDatabaseFileAs(copy);
            Assert.Equal(copy, ProjectService.Instance.DatabaseFileName);
            Assert.Equal(@"C:\Decks\Saved.ppt", db.GetPresentation().PPTFullFileName);

            bool isSupport;
            Assert.Equal(file, ProjectService.Instance.OpenDatabaseFile(file, out isSupport));
            Assert.True(isSupport);
            Assert.Equal(file, db.DatabaseFullFileName);
            Assert.Equal(@"C:\Decks\Saved.ppt", db.GetPresentation().PPTFullFileName);
            db.Disconnect(true);
        }

        [Fact]
        public void FileWithoutVersionRowsIsNotSupported()
        {
            TelreTorDatabase db = TelreTorDatabase.Instance;
            string file = NewFile("old.mcdb2");
            db.CreateNewDatabase(file);
            ConnectionManager manager = Open(file);
            manager.ExecuteNonQuery("DELETE FROM Constants WHERE ConstID = 1002");
            manager.Disconnect();
            db.Disconnect(true);

            bool isSupport;
            Assert.Equal(string.Empty, ProjectService.Instance.OpenDatabaseFile(file, out isSupport));
            Assert.False(isSupport);
            Assert.False(db.IsConnected);
        }

        [Fact]
        public void TextFileIsNotSupportedAndLeavesNoProjectOpen()
        {
            string file = NewFile("notaproject.mcdb2");
            File.WriteAllText(file, "not a project");
            // The program's start runs DataBroker, whose Connected handler reads the project.
            DataBroker.Instance.Start();
            try
            {
                bool isSupport;
                Assert.Equal(string.Empty, ProjectService.Instance.OpenDatabaseFile(file, out isSupport));
                Assert.False(isSupport);
                Assert.Equal(string.Empty, ProjectService.Instance.DatabaseFileName);
            }
            finally
            {
                DataBroker.Instance.Shutdown();
            }
        }

        [Fact]
        public void EachSettingsSectionIsSavedReadBackAndRestored()
        {
            TelreTorConfigManager config = TelreTorConfigManager.Instance;
            config.SaveTimerConfig(new TimerConfig(1, 45));
            config.SaveScoreRuleConfig(new ScoreRuleConfig("Standard", 5m, 1m, 2m, "1,2,3"));
            config.SaveBarChartConfig(new BarChartConfig(ConfigConsts.DEFAULT_FONT, Color.Red, Color.Green));
            config.SavePieChartConfig(new PieChartConfig(ConfigConsts.DEFAULT_FONT, Color.Blue, new Color[] { Color.Red, Color.Lime }));
            config.SaveNetworkConfig(new NetworkConfig("localhost", true));
            config.SavePasswordConfig(new PasswordConfig("B1", "2", "201", "12"));
            config.SaveProgramOptionsConfig(new ProgramOptionsConfig("ComboBox", false, false));

            config.LoadSettings();
            TelreTorConfig read = config.Default;
            Assert.Equal(45u, read.Timer.GetTimeInSecond());
            Assert.Equal(1, read.Timer.GetTimeType());
            Assert.Equal(5m, read.ScoreRule.CorrectValue);
            Assert.Equal(2m, read.ScoreRule.PenaltyValue);
            Assert.Equal(Color.Red.ToArgb(), read.BarChart.ForeColor.ToArgb());
            Assert.Equal(Color.Lime.ToArgb(), read.PieChart.BackColors[1].ToArgb());
            Assert.Equal("localhost", read.Network.RoomServerHostName);
            Assert.True(read.Network.UsedLocalRoomServer);
            Assert.Equal("201", read.Password.Room);
            Assert.False(read.ProgramOptions.AutoMarkBulletToChoice);
            // The chart fonts a view took stay usable after the settings are read again and the
            // replaced chart configs are finalized.
            Font[] shown = ChartFonts(config);
            config.LoadSettings();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                Assert.All(shown, font => Assert.True(graphics.MeasureString("1", font).Width > 0));
            }

            config.RestoreTimerConfig();
            config.RestoreScoreRuleConfig();
            config.RestoreBarChartConfig();
            config.RestorePieChartConfig();
            config.RestoreNetworkConfig();
            config.RestorePasswordConfig();
            config.RestoreProgramOptionsConfig();
            config.LoadSettings();
            read = config.Default;
            Assert.Equal(30u, read.Timer.GetTimeInSecond());
            Assert.Equal(1m, read.ScoreRule.CorrectValue);
            Assert.Equal(ConfigConsts.DEFAULT_FORECOLOR.ToArgb(), read.BarChart.ForeColor.ToArgb());
            Assert.Equal(ConfigConsts.DEFAULT_BACKCOLORS.Length, read.PieChart.BackColors.Count);
            Assert.Equal(ConfigConsts.DEFAULT_ROOMSERVER, read.Network.RoomServerHostName);
            Assert.Equal(string.Empty, read.Password.Room);
            Assert.True(read.ProgramOptions.AutoMarkBulletToChoice);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Font[] ChartFonts(TelreTorConfigManager config)
        {
            return new[] { config.Default.BarChart.Font, config.Default.PieChart.Font };
        }

        [Fact]
        public void RestoreDefaultSettingsRebuildsTheSettingsFile()
        {
            TelreTorConfigManager config = TelreTorConfigManager.Instance;
            config.SaveTimerConfig(new TimerConfig(2, 90));
            config.RestoreDefaultSettings();

            Assert.Equal(30u, config.Default.Timer.GetTimeInSecond());
            Assert.Equal("2.0", config.GetSetting<string>("Version", string.Empty));
        }

        [Fact]
        public void RoomPasswordIsFoundByBuildingFloorAndRoom()
        {
            string file = Paths.Apps.LocalApplicationDataDirectory + @"\" + Paths.Assemblies.ApplicationFileName + @"\Configurations\classes.mdb";
            PasswordManager passwords = PasswordManager.Instance;
            Assert.True(File.Exists(file));
            ConnectionManager manager = Open(file);
            manager.ExecuteNonQuery("INSERT INTO pwd (building, floor, classnumber, room, passwords) VALUES ('B1', '2', '201', '201', '12|345,6789')");
            manager.ExecuteNonQuery("INSERT INTO pwd (building, floor, classnumber, room, passwords) VALUES ('B1', '3', '301', '301', '77')");
            manager.Disconnect();

            Assert.Equal(new[] { "A", "B1" }, passwords.GetBuildings().ToArray());
            Assert.Equal(new[] { "2", "3" }, passwords.GetFloors("B1").ToArray());
            Assert.Equal(new[] { "201" }, passwords.GetClassess("B1", "2").ToArray());
            Assert.Equal(new[] { "12", "345" }, passwords.GetPasswords("B1", "2", "201").ToArray());
            Assert.Null(passwords.GetPasswords("B1", "2", "999"));
            passwords.Disconnect();
        }

        [Fact]
        public void Version17ProjectFileConverts()
        {
            string v1 = NewFile("old.mcdb");
            File.WriteAllBytes(v1, new byte[0]);
            ConnectionManager manager = Open(v1);
            foreach (string sql in new string[] {
                "CREATE TABLE Presentation (PresentationID COUNTER PRIMARY KEY, PPTFullFileName TEXT, PresentationRowID VARCHAR(50), SortOrder SMALLINT)",
                "CREATE TABLE Question (QuestionID COUNTER PRIMARY KEY, QuestionRowID VARCHAR(50), PresentationRowID VARCHAR(50), SlideName VARCHAR(255), SlideIndex INT, SortOrder SMALLINT)",
                "CREATE TABLE QuestionItem (ItemID COUNTER PRIMARY KEY, ItemRowID VARCHAR(50), QuestionRowID VARCHAR(50), ControlName VARCHAR(255), ParagraphLineIndex SMALLINT, DisplayText TEXT, ItemType SMALLINT, ChoiceValue INT, SortOrder SMALLINT)",
                "CREATE TABLE Register (RegisterID COUNTER PRIMARY KEY, RegisterRowID VARCHAR(50), ClientID VARCHAR(50), GroupName VARCHAR(50), Address VARCHAR(50), CardID VARCHAR(50), Gender TINYINT, FullName VARCHAR(255), CreateDate DATETIME, EditDate DATETIME)",
                "CREATE TABLE Answer (AnswerID COUNTER PRIMARY KEY, QuestionRowID VARCHAR(50), RegisterRowID VARCHAR(50), AnswerValue INT, CreateDate DATETIME, EditDate DATETIME)",
                "INSERT INTO Presentation (PPTFullFileName, PresentationRowID, SortOrder) VALUES ('C:\\Decks\\Old.ppt', 'P1', 1)",
                "INSERT INTO Question (QuestionRowID, PresentationRowID, SlideName, SlideIndex, SortOrder) VALUES ('Q1', 'P1', 'Slide3', 3, 1)",
                "INSERT INTO QuestionItem (ItemRowID, QuestionRowID, ControlName, ParagraphLineIndex, DisplayText, ItemType, ChoiceValue, SortOrder) VALUES ('I1', 'Q1', 'Title 1', -1, 'Old question', 1, 0, 0)",
                "INSERT INTO QuestionItem (ItemRowID, QuestionRowID, ControlName, ParagraphLineIndex, DisplayText, ItemType, ChoiceValue, SortOrder) VALUES ('I2', 'Q1', 'Body 2', 0, 'Yes', 2, 1, 1)",
                "INSERT INTO Register (RegisterRowID, ClientID, GroupName, Address, CardID, Gender, FullName, CreateDate, EditDate) VALUES ('R1', '', '1', '9', '', 0, 'Ann', #01/Feb/2010 10:00:00#, #01/Feb/2010 10:00:00#)",
                "INSERT INTO Answer (QuestionRowID, RegisterRowID, AnswerValue, CreateDate, EditDate) VALUES ('Q1', 'R1', 1, #01/Feb/2010 10:05:00#, #01/Feb/2010 10:05:00#)" })
            {
                Assert.False(manager.ExecuteNonQuery(sql).HasException, sql);
            }
            manager.Disconnect();

            bool isSupport;
            string converted = ProjectService.Instance.OpenDatabaseFile(v1, out isSupport);

            Assert.Equal(Path.ChangeExtension(v1, ".mcdb2"), converted);
            Assert.True(isSupport);
            TelreTorDatabase db = TelreTorDatabase.Instance;
            Assert.Equal(converted, db.DatabaseFullFileName);
            Assert.Equal(@"C:\Decks\Old.ppt", db.GetPresentation().PPTFullFileName);
            Question question = Assert.Single(db.GetQuestions("P1"));
            Assert.Equal(30, question.TimeInSecond);
            List<QuestionItem> items = db.GetQuestionItems(question);
            Assert.Equal(new[] { "Title 1", "Body 2" }, items.ConvertAll(i => i.ShapeName).ToArray());
            Assert.Equal(0, items[0].LineIndex);
            Assert.Equal("Ann", Assert.Single(db.GetRegisters()).FullName);
            Answer answer = db.GetAnswer("Q1", "R1", 1);
            Assert.Equal(1m, answer.AnswerValue);
            Assert.Equal(new DateTime(2010, 2, 1, 10, 5, 0), answer.LastUpdated);
            db.Disconnect(true);
        }
    }
}
