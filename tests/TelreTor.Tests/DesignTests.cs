using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SysLib.Controls.AdvanceTreeView;
using SysLib.Controls.ObjectListView;
using TelreTor.Configs;
using TelreTor.Controls;
using TelreTor.Domains;
using TelreTor.Models;
using TelreTor.Services;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// A temporary folder for project files and decks, the PowerPoint stand-in, and the program's
    /// services the design views stand on; all shut down again afterwards.
    /// </summary>
    public class DesignProject : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "design-tests-" + Guid.NewGuid().ToString("N"));
        public readonly PowerPoint.Application PowerPoint = new PowerPoint.Application();

        public DesignProject()
        {
            Directory.CreateDirectory(Root);
            TelreTorConfigManager.Instance.LoadSettings();
            // The process-wide entry through which another instance asks for a project still names an
            // earlier test's file; left so, the project service's thread would open that file over ours.
            SysLib.ApplicationManager.Instance.Shares["DatabaseFileName"] = string.Empty;
            ProjectService.Instance.Start();
        }

        public void Dispose()
        {
            QAService.Instance.Shutdown();
            PowerPointService.Instance.Shutdown();
            ProjectService.Instance.Shutdown();
            TelreTorDatabase.Instance.Disconnect(true);
            PowerPoint.Quit();
            try { Directory.Delete(Root, true); } catch { }
        }

        /// <summary>
        /// A three-slide deck; the second slide holds a question and two bulleted choices.
        /// </summary>
        public string Deck(string name)
        {
            string deck = Path.Combine(Root, name);
            File.WriteAllLines(deck, new[]
            {
                "slide: Welcome",
                "shape: Title 1 | centertitle",
                "Class quiz",
                "slide: Colours",
                "shape: Title 1 | title",
                "Which colour is warm?",
                "shape: Content 2 | body",
                "* Blue",
                "* Red",
                "slide: Steps",
                "shape: TextBox 3",
                "3. Mix",
                "Serve",
            });
            return deck;
        }

        /// <summary>
        /// A new project file with the deck linked, the deck open in PowerPoint at the given slide,
        /// and PowerPoint watched.
        /// </summary>
        public string OpenProject(string name, int slide)
        {
            string deck = Deck(name + ".ppt");
            ProjectService.Instance.NewDatabaseFile(Path.Combine(Root, name + ".mcdb2"));
            ProjectService.Instance.AddPresentation(deck);
            PowerPoint.Presentations.Open(deck);
            PowerPoint.ActiveWindow.View.GotoSlide(slide);
            PowerPointService.Instance.Start();
            QAService.Instance.Start();
            // The Mode menu on multiple choice, as at a first start (an earlier test may have left another).
            QAService.Instance.CurrentManager = QAService.Instance.DefaultManager;
            return deck;
        }

        /// <summary>
        /// Pumps the window messages (the services call the views on their thread) until the
        /// condition holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static List<string> Texts(DataListView list)
        {
            List<string> texts = new List<string>();
            foreach (ListViewItem item in list.Items)
                texts.Add(((QuestionSlideItem)((OLVListItem)item).RowObject).PPTDisplayText);
            return texts;
        }
    }

    /// <summary>
    /// The design jobs through the program's own views and services: a deck linked to a project
    /// (P3), PowerPoint watched (P4), a question designed on a slide (P5), and the question list
    /// reviewed (P6).
    /// </summary>
    public class DesignTests : IClassFixture<DesignProject>
    {
        private readonly DesignProject _p;

        public DesignTests(DesignProject project)
        {
            _p = project;
        }

        [Fact]
        public void DeckLinkedToANewProjectIsStoredChangedAndRemoved()
        {
            string deck = _p.Deck("linked.ppt");
            string other = _p.Deck("other.ppt");
            string file = Path.Combine(_p.Root, "linked.mcdb2");
            ProjectService.Instance.NewDatabaseFile(file);
            Assert.Equal(file, ProjectService.Instance.DatabaseFileName);
            Assert.Null(ProjectService.Instance.CurrentPresentation);

            // What the tsAddPPT and tsPPTFile dialogs hand on.
            ProjectService.Instance.AddPresentation(deck);
            Assert.Equal(deck, TelreTorDatabase.Instance.GetPresentation().PPTFullFileName);
            Assert.Equal(deck, SysLib.Office.PowerPoint.PPTApplication.Instance.MonitorFileName);

            ProjectService.Instance.ChangePresentation(other);
            // Another project opened and this one opened again: the changed link was stored.
            ProjectService.Instance.NewDatabaseFile(Path.Combine(_p.Root, "another.mcdb2"));
            Assert.Null(ProjectService.Instance.CurrentPresentation);
            bool isSupport;
            Assert.Equal(file, ProjectService.Instance.OpenDatabaseFile(file, out isSupport));
            Assert.True(isSupport);
            Assert.Equal(other, ProjectService.Instance.CurrentPresentation.PPTFullFileName);
            Assert.Equal(other, SysLib.Office.PowerPoint.PPTApplication.Instance.MonitorFileName);

            ProjectFunctions.Instance.RemovePPT(null);
            Assert.Null(ProjectService.Instance.CurrentPresentation);
            Assert.Null(TelreTorDatabase.Instance.GetPresentation());
        }

        [Fact]
        public void ShapeViewListsTheShapesOfTheSlideShownInPowerPoint()
        {
            _p.OpenProject("watched", 2);
            using (Form form = new Form())
            {
                PPTShapeView view = new PPTShapeView();
                view.Dock = DockStyle.Fill;
                form.Controls.Add(view);
                form.Show();
                view.Init();
                try
                {
                    DataListView list = DesignProject.Find<DataListView>(view);
                    DesignProject.WaitFor(() => DesignProject.Texts(list).Count == 3, "the second slide's shapes");
                    Assert.Equal("Colours", PowerPointService.Instance.Status.Slide.SlideName);
                    Assert.Equal(new[] { "Which colour is warm?", "1. Blue", "2. Red" }, DesignProject.Texts(list).ToArray());

                    _p.PowerPoint.ActiveWindow.View.GotoSlide(3);
                    DesignProject.WaitFor(() => DesignProject.Texts(list).Contains("Serve"), "the third slide's shapes");
                    Assert.Equal("Steps", PowerPointService.Instance.Status.Slide.SlideName);
                    Assert.Equal(new[] { "3. Mix", "Serve" }, DesignProject.Texts(list).ToArray());
                }
                finally
                {
                    view.Release();
                }
            }
        }

        private static QuestionSlideItem Row(DataListView list, string text)
        {
            foreach (ListViewItem item in list.Items)
            {
                QuestionSlideItem row = (QuestionSlideItem)((OLVListItem)item).RowObject;
                if (row.PPTDisplayText == text)
                    return row;
            }
            return null;
        }

        private static void Click(ToolStrip bar, string text, DataListView list, params string[] rows)
        {
            List<QuestionSlideItem> selected = new List<QuestionSlideItem>();
            foreach (string row in rows)
                selected.Add(Row(list, row));
            list.SelectObjects(selected);
            foreach (ToolStripItem item in bar.Items)
            {
                if (item.Text == text)
                {
                    // Under Mono PerformClick fires on a disabled button too.
                    Assert.True(item.Enabled, text + " is enabled");
                    item.PerformClick();
                }
            }
        }

        [Fact]
        public void SlideMarkedAsMultipleChoiceQuestionIsStoredAndReadBack()
        {
            string deck = _p.OpenProject("designed", 2);
            using (Form form = new Form())
            {
                QADesignView view = new QADesignView();
                view.Dock = DockStyle.Fill;
                form.Controls.Add(view);
                form.Size = new System.Drawing.Size(640, 700);
                form.Show();
                view.Init();
                try
                {
                    PPTShapeView shapes = DesignProject.Find<PPTShapeView>(view);
                    DataListView list = DesignProject.Find<DataListView>(shapes);
                    ToolStrip bar = DesignProject.Find<ToolStrip>(shapes);
                    DesignProject.WaitFor(() => DesignProject.Texts(list).Count == 3 && DesignProject.Find<QADesignerSettingControl>(view) != null, "the slide and the mode's designer");
                    // The designer says so once it holds the slide.
                    QADesignerSettingControl designer = DesignProject.Find<QADesignerSettingControl>(view);
                    Assert.False(designer.IsDisposed, "the mode's designer was disposed by an earlier run of the program in this process");
                    Label state = DesignProject.Find<Label>(designer);
                    DesignProject.WaitFor(() => state.Text == "This slide is not marked as question slide.", "the slide in the designer");

                    // The design view's "Set as question" button, through the standard mode's designer.
                    DesignProject.Find<QADesignerSettingControl>(view).MarkAsQuestionSlide();
                    DesignProject.WaitFor(() => bar.Enabled, "the slide marked");
                    Click(bar, "Set As Question", list, "Which colour is warm?");
                    DesignProject.WaitFor(() => Row(list, "Which colour is warm?").MarkStatus == "Q", "the question shape");
                    Click(bar, "Set As Choice", list, "1. Blue", "2. Red");
                    DesignProject.WaitFor(() => Row(list, "1. Blue").MarkStatus == "C" && Row(list, "2. Red").MarkStatus == "C", "the choices");
                    Click(bar, "Set As Answer", list, "2. Red");
                    DesignProject.WaitFor(() => Row(list, "2. Red").MarkStatus == "A", "the answer");

                    QuestionSlide model = QAService.Instance.LoadDbModel(deck, "Colours");
                    Assert.True(model.IsQuestionSlide);
                    Assert.Equal(1, model.QuestionType);
                    Dictionary<string, short> types = new Dictionary<string, short>();
                    foreach (QuestionSlideItem item in model.Items)
                        types[item.ControlName + ":" + item.ParagraphLineIndex] = item.ItemType;
                    Assert.Equal(3, types.Count);
                    Assert.Equal(QAItemType.Question, types["Title 1:0"]);
                    Assert.Equal(QAItemType.ChoiceList, types["Content 2:0"]);
                    Assert.Equal(QAItemType.Answer, types["Content 2:1"]);

                    DesignProject.Find<QADesignerSettingControl>(view).UnmarkQuestionSlide();
                    Assert.False(QAService.Instance.LoadDbModel(deck, "Colours").IsQuestionSlide);
                    Assert.Null(TelreTorDatabase.Instance.GetQuestion(ProjectService.Instance.CurrentPresentation, "Colours"));
                }
                finally
                {
                    view.Release();
                }
            }
        }

        [Fact]
        public void TwoDQuestionIsMadeFromTheShippedTemplate()
        {
            _p.OpenProject("templated", 1);
            // What the design view's Add Template runs; the browser lists the program's templates and
            // the first, "2D", is taken.
            EventHandler ok = (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is TelreTor.Forms.QATemplateBrowser) { f.DialogResult = DialogResult.OK; break; }
            };
            Application.Idle += ok;
            try { new QADesignerSettingControl().AddTemplate(); }
            finally { Application.Idle -= ok; }

            Presentation pres = ProjectService.Instance.CurrentPresentation;
            Question x = TelreTorDatabase.Instance.GetQuestion(pres, "2D X");
            Question y = TelreTorDatabase.Instance.GetQuestion(pres, "2D Y");
            Assert.Equal(new[] { 3, 1, 3, 2 }, new int[] { x.QuestionType, x.QuestionSubType, y.QuestionType, y.QuestionSubType });
            Assert.Equal(x.QuestionGroupName, y.QuestionGroupName);
            Assert.Equal(4, TelreTorDatabase.Instance.GetQuestionItems(y).Count);
        }

        [Fact]
        public void ReviewTabListsTheMarkedQuestions()
        {
            string deck = _p.OpenProject("reviewed", 2);

            // The slide shown in PowerPoint, as the design views get it.
            QuestionSlide model = null;
            QAModelEventHandler updated = delegate(object sender, QAModelEventArgs e) { model = e.Current; };
            QAService.Instance.DesignTimeModelUpdated += updated;
            try
            {
                DesignProject.WaitFor(() => model != null && model.Items.Count == 3, "the slide's shapes");
                QAService.Instance.MarkAsQuestionSlide(model, 0, string.Empty);
                DesignProject.WaitFor(() => model.IsQuestionSlide, "the slide marked");
                QAService.Instance.SetAsQuestionItem(model, model.Items.Find("Title 1", 0));
                QAService.Instance.SetAsChoiceItems(model, new[] { model.Items.Find("Content 2", 0), model.Items.Find("Content 2", 1) });
            }
            finally
            {
                QAService.Instance.DesignTimeModelUpdated -= updated;
            }

            // The Review tab.
            using (Form form = new Form())
            {
                ProjectView view = new ProjectView();
                view.Dock = DockStyle.Fill;
                form.Controls.Add(view);
                form.Size = new System.Drawing.Size(640, 700);
                form.Show();
                view.Init();
                try
                {
                    SysLib.Controls.Tabs.TabStrip tabs = DesignProject.Find<SysLib.Controls.Tabs.TabStrip>(view);
                    TreeViewAdv tree = DesignProject.Find<TreeViewAdv>(view);
                    tabs.SelectedTab = (SysLib.Controls.Tabs.TabStripButton)tabs.Items[1];
                    Assert.Equal(DesignerView.Review, ProjectFunctions.Instance.View);
                    Node question = Assert.Single(((TreeModel)tree.Model).Nodes);
                    Assert.Equal("Which colour is warm?", question.Text);
                    // A paragraph's text keeps PowerPoint's paragraph break, as the designer stores it.
                    Assert.Equal(new[] { "Blue", "Red" }, new[] { question.Nodes[0].Text.TrimEnd('\r'), question.Nodes[1].Text });
                }
                finally
                {
                    view.Release();
                    ProjectFunctions.Instance.SwitchToDesignMode();
                }
            }
        }
    }
}
