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
            bool isSupport;
            string copy = Path.Combine(_p.Root, "linked-copy.mcdb2");
            ProjectService.Instance.SaveDatabaseFileAs(copy);
            Assert.Equal(copy, ProjectService.Instance.DatabaseFileName);
            Assert.Equal(file, ProjectService.Instance.OpenDatabaseFile(file, out isSupport));
            Assert.True(isSupport);
            Assert.Equal(other, ProjectService.Instance.CurrentPresentation.PPTFullFileName);

            ProjectFunctions.Instance.RemovePPT(null);
            Assert.Null(ProjectService.Instance.CurrentPresentation);
            Assert.Null(TelreTorDatabase.Instance.GetPresentation());
            // The copy saved before the removal keeps its deck.
            ProjectService.Instance.OpenDatabaseFile(copy, out isSupport);
            Assert.Equal(other, ProjectService.Instance.CurrentPresentation.PPTFullFileName);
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
    }
}
