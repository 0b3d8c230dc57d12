using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SysLib;
using SysLib.Controls;
using SysLib.Maths;
using TelreTor.Configs;
using TelreTor.Domains;
using TelreTor.Forms;
using TelreTor.Models;
using TelreTor.Services;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// The runtime rules of the three QA mode plug-ins, loaded by QAService from the program
    /// folder, on slides designed in a project file: which keypad answers QAModel accepts and what
    /// the mode's statistic makes of them, and what the results windows show of the answers.
    /// </summary>
    public class PluginTests : IClassFixture<DatabaseFolder>, IDisposable
    {
        private readonly DatabaseFolder _folder;
        private readonly TelreTorDatabase _db = TelreTorDatabase.Instance;
        private readonly Presentation _pres;
        private int _address;
        private PowerPoint.Application _powerPoint;

        public PluginTests(DatabaseFolder folder)
        {
            _folder = folder;
            TelreTorConfigManager.Instance.LoadSettings();
            string file = Path.Combine(folder.Root, Guid.NewGuid().ToString("N") + "-modes.mcdb2");
            _db.CreateNewDatabase(file);
            Assert.True(File.Exists(file), "exists " + file);
            _db.Connect(file);
            Assert.True(_db.IsConnected, "connected");
            string deck = Path.Combine(folder.Root, "Modes.ppt");
            File.WriteAllLines(deck, new[] { "slide: Slide1", "slide: Slide2", "slide: SlideX", "slide: SlideY" });
            ProjectService.Instance.AddPresentation(deck);
            _pres = ProjectService.Instance.CurrentPresentation;
            Assert.NotNull(_pres);
            QAModel.Instance.ExitPlayMode();
            QAModel.Instance.Registers.Clear();
        }

        public void Dispose()
        {
            if (_powerPoint != null)
            {
                WindowService.Instance.Shutdown();
                DataBroker.Instance.Shutdown();
                QAService.Instance.Shutdown();
                PowerPointService.Instance.Shutdown();
                _powerPoint.Quit();
            }
            QAModel.Instance.Registers.Clear();
            QAModel.Instance.RuntimeManager = null;
            QAModel.Instance.AssignQA(null);
            ProjectService.Instance.RemovePresentation();
            _db.Disconnect(true);
        }

        /// <summary>
        /// A question slide marked by the mode's own design time, with its question and choices;
        /// the choice at index answer is marked as the answer.
        /// </summary>
        private Question Design(string slideName, short type, short subType, string group, string[] choices, int answer)
        {
            QuestionSlide model = new QuestionSlide(_pres.PPTFullFileName, slideName);
            QAService.Instance.GetManager(type).DesignTime.MarkAsQuestionSlide(model, subType, group);
            Assert.Equal(type, model.QuestionType);
            Question question = _db.GetQuestion(_pres, slideName);
            Assert.NotNull(question);
            Assert.NotNull(question);
            _db.MarkQuestionItem(_pres, slideName, "Title 1", "Question", 0, 0, 0, 0);
            for (short i = 0; i < choices.Length; i++)
            {
                if (i == answer)
                    _db.MarkAnswerItem(question, "Body 2", choices[i], i, 1, 1, i + 1);
                else
                    _db.MarkChoiceItem(question, "Body 2", choices[i], i, 1, 1, i + 1);
            }
            return question;
        }

        /// <summary>
        /// The slide model built from the stored rows (as QAService.LoadDbModel does), handed to
        /// QAModel with the mode's manager, which prepares the plug-in's runtime.
        /// </summary>
        private QuestionSlide Play(string slideName, short moduleId)
        {
            QuestionSlide slide = new QuestionSlide(_pres.PPTFullFileName, slideName);
            slide.Clone(_db.GetQuestion(_pres, slideName));
            foreach (QuestionItem row in _db.GetQuestionItems(slide.QuestionRowID))
            {
                QuestionSlideItem item = new QuestionSlideItem();
                item.Clone(row);
                slide.Items.Add(item);
            }
            IQAServiceManager manager = QAService.Instance.GetManager(moduleId);
            Assert.NotNull(manager);
            QAModel.Instance.RuntimeManager = manager;
            QAModel.Instance.AssignQA(slide);
            return slide;
        }

        /// <summary>
        /// An answer arriving from a handset, checked against the running mode.
        /// </summary>
        private QARegister Answer(string answerText)
        {
            ItemUpdateMode mode;
            _address++;
            QARegister register = QAModel.Instance.Registers.Update("1", _address.ToString(), answerText, DateTime.Now.ToString("HH:mm:ss"), TimeSpan.Zero, out mode);
            QAModel.Instance.CheckAnswer(register);
            return register;
        }

        /// <summary>
        /// The results windows as the start registers them, over the slide PowerPoint shows (in its
        /// slide show when show): QAService hands the slide to DataBroker, which sets the windows up.
        /// The graph is shown, the question played and answered from clickers 01, 02 … through the
        /// device manager's events, then the report and the statistic are shown.
        /// </summary>
        private Form[] Results(int slide, bool show, params string[] answers)
        {
            _powerPoint = new PowerPoint.Application();
            _powerPoint.Presentations.Open(_pres.PPTFullFileName);
            _powerPoint.ActiveWindow.View.GotoSlide(slide);
            if (show)
                _powerPoint.ActivePresentation.SlideShowSettings.Run();
            WindowType[] types = { WindowType.Graph, WindowType.Report, WindowType.Statistic };
            WindowService.Instance.Start();
            foreach (WindowType type in types)
                WindowService.Instance.RegisterWindow(type, new QAControlWindow(type, type.ToString()));
            bool synced = false;
            EventHandler onSynced = delegate { synced = true; };
            DataBroker.Instance.FinishedSyncModel += onSynced;
            DataBroker.Instance.Start();
            PowerPointService.Instance.Start();
            QAService.Instance.Start();
            DesignProject.WaitFor(() => synced, "the windows set up for the slide");
            DataBroker.Instance.FinishedSyncModel -= onSynced;
            WindowService.Instance.ShowWindow(WindowType.Graph);
            QAService.Instance.Play(true, false);
            for (int i = 0; i < answers.Length; i++)
                ReceiverSession.Answer((i + 1).ToString("D2"), answers[i], i);
            QAService.Instance.Pause();
            WindowService.Instance.ShowWindow(WindowType.Report);
            WindowService.Instance.ShowWindow(WindowType.Statistic);
            Application.DoEvents();
            return Array.ConvertAll(types, t => (Form)WindowService.Instance[t]);
        }

        private static string Cell(Form report, int row, int column)
        {
            return Convert.ToString(DesignProject.Find<SourceGrid.Grid>(report)[row, column].Value);
        }

        /// <summary>
        /// The value beside the first row of the statistic list that reads info.
        /// </summary>
        private static string Stat(Form statistic, string info)
        {
            return DesignProject.Find<ListView>(statistic).Items.Cast<ListViewItem>().First(i => i.Text == info).SubItems[1].Text;
        }

        private static uint[] Frequencies(StatisticModel model)
        {
            return model.FrequencyDistribution.Intervals.ConvertAll(i => i.Frequency).ToArray();
        }

        [Fact]
        public void StandardCountsAnswersOfItsFourChoices()
        {
            Design("Slide1", 1, 0, string.Empty, new[] { "Red", "Blue", "Green", "Yellow" }, 1);
            Play("Slide1", 1);
            Assert.Equal(4, QAModel.Instance.RuntimeManager.Runtime.Choices.Count);
            Assert.Equal(2, QAModel.Instance.RuntimeManager.Runtime.AnswerIndex);

            foreach (string text in new[] { "1", "2", "2", "4" })
            {
                Assert.False(Answer(text).OutOfRange);
            }
            QAModel.Instance.RebuildStatisticModel();
            StatisticModel stat = QAModel.Instance.GetStatisticModel();

            // One class per choice, 1 to 4.
            Assert.Equal(new uint[] { 1, 2, 0, 1 }, Frequencies(stat));
            Assert.Equal(4u, stat.FrequencyDistribution.Characteristics.Count);
        }

        [Fact]
        public void StandardResultsWindowsShowTheAnswers()
        {
            Design("Slide1", 1, 0, string.Empty, new[] { "Red", "Blue", "Green", "Yellow" }, 1);
            Form[] windows = Results(1, false, "1", "2", "2", "4");
            Assert.Equal("4 Total Votes        Avg = 2.3", windows[0].Controls.Find("label1", true)[0].Text);
            Assert.Equal("1", Cell(windows[1], 3, 4)); // clicker 01's answer
            Assert.Equal("4", Stat(windows[2], "Count."));
        }

        [Fact]
        public void StandardRefusesAnswersOutsideItsChoices()
        {
            Design("Slide1", 1, 0, string.Empty, new[] { "Red", "Blue", "Green", "Yellow" }, 1);
            Play("Slide1", 1);
            Assert.True(Answer("0").OutOfRange);
            Assert.True(Answer("5").OutOfRange);
            Assert.False(Answer("-").OutOfRange); // no answer
        }

        [Fact]
        public void OpenedPutsAnswersInTheirClassIntervals()
        {
            Question question = Design("Slide2", 2, 0, string.Empty, new string[0], -1);
            _db.SetStatisticParameters(question.QuestionRowID, 10m, 0, 10m, 50m);
            Play("Slide2", 2);

            foreach (string text in new[] { "10", "14", "20", "29", "35", "50" })
            {
                Assert.False(Answer(text).OutOfRange);
            }
            QAModel.Instance.RebuildStatisticModel();
            StatisticModel stat = QAModel.Instance.GetStatisticModel();

            // Classes of 10 from the lowest answer: 10-19, 20-29, 30-39, 40-49, 50-59.
            Assert.Equal(new uint[] { 2, 2, 1, 0, 1 }, Frequencies(stat));
            Assert.Equal(10m, stat.FrequencyDistribution.Intervals[0].LimitBound.Lower);
            Assert.Equal(19m, stat.FrequencyDistribution.Intervals[0].LimitBound.Upper);
        }

        [Fact]
        public void OpenedResultsWindowsShowTheAnswers()
        {
            Question question = Design("Slide2", 2, 0, string.Empty, new string[0], -1);
            _db.SetStatisticParameters(question.QuestionRowID, 5m, 0, 0m, 30m);
            Form[] windows = Results(2, true, "3", "7", "12", "12", "25");
            Assert.StartsWith("Total = 5, AVG = 11.8,", windows[0].Controls.Find("label1", true)[0].Text);
            Assert.Equal("3", Cell(windows[1], 2, 3)); // clicker 01's answer
            Assert.Equal("12", Stat(windows[2], "Median."));
            // Deciles before the first answer and past the last are the lowest and the highest answer.
            Assert.Equal("3", Stat(windows[2], "D1"));
            Assert.Equal("25", Stat(windows[2], "D9"));
        }

        [Fact]
        public void OpenedRefusesAnswersOutsideMinAndMax()
        {
            Question question = Design("Slide2", 2, 0, string.Empty, new string[0], -1);
            _db.SetStatisticParameters(question.QuestionRowID, 10m, 0, 10m, 50m);
            Play("Slide2", 2);
            Assert.True(Answer("9").OutOfRange);
            Assert.True(Answer("50.5").OutOfRange);
            Assert.False(Answer("10").OutOfRange);
        }

        /// <summary>
        /// Two slides of one group, X and Y, three choices each: round 1 shows choices 1 and 2,
        /// round 2 choices 1 and 3.
        /// </summary>
        private void Design2D()
        {
            string[] choices = new[] { "Price", "Taste", "Service" };
            _db.SetSlideX("SlideX", "G1");
            _db.SetSlideY("SlideY", "G1");
            Design("SlideX", 3, 1, "G1", choices, -1);
            Design("SlideY", 3, 2, "G1", choices, -1);
        }

        private void Store(string slideName, string registerRowID, int answerNo, decimal value)
        {
            Domains.Answer answer = ObjectFactory.Create<Domains.Answer>();
            answer.QuestionRowID = _db.GetQuestion(_pres, slideName).QuestionRowID;
            answer.RegisterRowID = registerRowID;
            answer.AnswerNo = answerNo;
            answer.AnswerValue = value;
            answer.LastUpdated = DateTime.Now;
            _db.AddAnswer(answer);
        }

        [Fact]
        public void TwoDPairWithOnlyItsXSlideKeepsItWhenTheXSlideMoves()
        {
            _db.SetSlideX("Slide1", "G2");
            Design("Slide1", 3, 1, "G2", new[] { "Price", "Taste" }, -1);
            _db.SetSlideX("Slide2", "G2");
            Assert.Equal("Slide2", _db.GetPiorityOptions("G2").SlideNameX);
            Assert.Null(_db.GetQuestion(_pres, "Slide1"));
        }

        [Fact]
        public void TwoDSumsTheXAndYAnswersOfEachChoice()
        {
            Design2D();
            string[] registers = new string[2];
            for (int i = 0; i < registers.Length; i++)
            {
                Register register = ObjectFactory.Create<Register>();
                register.RegisterRowID = registers[i] = Guid.NewGuid().ToString();
                register.GroupName = "1";
                register.Address = (i + 1).ToString();
                register.LastUpdated = DateTime.Now;
                _db.AddRegister(register);
            }
            Store("SlideX", registers[0], 1, 1);
            Store("SlideX", registers[1], 1, 2);
            Store("SlideX", registers[0], 2, 3);
            Store("SlideX", registers[1], 1, 3); // not in round 1's pair: left out
            Store("SlideY", registers[0], 1, 2);
            Store("SlideY", registers[1], 1, 2);

            QuestionSlide slide = Play("SlideX", 3);
            Assert.False(Answer("2").OutOfRange);
            QAModel.Instance.RebuildStatisticModel();
            QAStatistic2DModel stat = QAModel.Instance.GetStatistic2DModel();

            Assert.Equal(slide.QuestionRowID, stat.QuestionRowIDX);
            List<string> counts = stat.Statistic2DModel.ConvertAll(c => c.ChoiceNo + ":" + c.XCount + "/" + c.YCount);
            Assert.Equal(new[] { "1:1/0", "2:1/2", "3:1/0" }, counts.ToArray());
        }

        [Fact]
        public void TwoDResultsWindowsShowTheAnswers()
        {
            Design2D();
            Form[] windows = Results(3, true, "1", "2", "2");
            // Round 1 shows choices 1 and 2 of the X slide.
            Assert.Equal(1, DesignProject.Find<PiorityGraphControl>(windows[0]).Samples[0].X);
            Assert.Equal("1", Cell(windows[1], 4, 3)); // clicker 01's answer
            Assert.Equal("2", Stat(windows[2], "2")); // choice 2, twice
        }

        [Fact]
        public void TwoDRefusesAnswersOutsideTheRoundsPair()
        {
            Design2D();
            QuestionSlide slide = Play("SlideX", 3);
            Assert.Equal(1, slide.CurrentAnswerTimes);
            Assert.True(Answer("3").OutOfRange);
            slide.CurrentAnswerTimes = 2;
            Assert.False(Answer("3").OutOfRange);
            Assert.True(Answer("2").OutOfRange);
            slide.CurrentAnswerTimes = 4; // three choices make three rounds
            Assert.True(Answer("1").OutOfRange);
        }

        [Fact]
        public void TwoDKeepsTheAnswersOfEachRound()
        {
            Design2D();
            QuestionSlide slide = Play("SlideX", 3);
            DataBroker.Instance.Start();
            // As the command bar's Play does: the priority window is made on round 1.
            QAModel.Instance.RuntimeManager.Runtime.EnterPlayMode();
            QAService.Instance.Play(true, false);
            try
            {
                // The same keypad value counts in rounds 1 (pair 1, 2) and 2 (pair 1, 3).
                ReceiverSession.Answer("01", "1", 0);
                // Its "Next >" (the window service, which would show it, is not started here).
                Form window = (Form)WindowService.Instance[WindowType.PiorityController];
                window.Show();
                ((Button)window.Controls.Find("btnNext", false)[0]).PerformClick();
                Assert.Equal(2, slide.CurrentAnswerTimes);
                ReceiverSession.Answer("01", "1", 0);
            }
            finally
            {
                QAService.Instance.CancelPlay();
                DataBroker.Instance.Shutdown();
            }
            Assert.Single(_db.GetAnswers(slide.QuestionRowID, 1));
            Assert.Single(_db.GetAnswers(slide.QuestionRowID, 2));
        }
    }
}
