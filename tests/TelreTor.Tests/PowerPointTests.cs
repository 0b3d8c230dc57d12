using System;
using System.Collections.Generic;
using System.IO;
using SysLib.Office.PowerPoint;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// PPTApplication against the PowerPoint stand-in, which CreateObject finds beside SysLib.dll.
    /// </summary>
    public class PowerPointTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ppt-tests-" + Guid.NewGuid().ToString("N"));
        private readonly PowerPoint.Application _powerPoint = new PowerPoint.Application();
        private readonly string _deck;

        public PowerPointTests()
        {
            Directory.CreateDirectory(_dir);
            _deck = Path.Combine(_dir, "quiz.ppt");
            File.WriteAllLines(_deck, new[]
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
                "4. Bake",
                "Serve\u000bwarm",
            });
        }

        public void Dispose()
        {
            PPTApplication.Instance.Shutdown();
            _powerPoint.Quit();
            Directory.Delete(_dir, true);
        }

        private static Dictionary<string, List<PPTShapeItem>> LinesByShape()
        {
            var res = new Dictionary<string, List<PPTShapeItem>>();
            foreach (PPTShapeItem item in PPTApplication.Instance.GetShapes().Items)
            {
                if (!res.ContainsKey(item.Shape.ShapeName))
                    res[item.Shape.ShapeName] = new List<PPTShapeItem>();
                res[item.Shape.ShapeName].Add(item);
            }
            return res;
        }

        [Fact]
        public void CurrentSlideAndShapesFollowTheSlidePickedInPowerPoint()
        {
            PPTApplication.Instance.Refresh();
            Assert.Equal(DisplayMode.NoPPT, PPTApplication.Instance.DisplayMode);
            Assert.Null(PPTApplication.Instance.Current);

            _powerPoint.Presentations.Open(_deck);
            _powerPoint.ActiveWindow.View.GotoSlide(2);
            PPTApplication.Instance.MonitorFileName = _deck;
            PPTApplication.Instance.Refresh();

            PPTActive current = PPTApplication.Instance.Current;
            Assert.Equal(DisplayMode.Design, PPTApplication.Instance.DisplayMode);
            Assert.Equal(_deck, current.Presentation.FileName);
            Assert.True(current.Presentation.IsActivePresentation);
            Assert.Equal(3, current.Presentation.SlideCount);
            Assert.Equal("Colours", current.Slide.SlideName);

            var lines = LinesByShape();
            Assert.Equal("Which colour is warm?", lines["Title 1"][0].DisplayText);
            Assert.Equal(new[] { "1. Blue", "2. Red" }, lines["Content 2"].ConvertAll(i => i.DisplayText));
            Assert.All(lines["Content 2"], i => Assert.Equal(PPTBulletType.ppBulletUnnumbered, i.BulletType));

            // The slide show moves to the third slide, as its window would.
            _powerPoint.ActivePresentation.SlideShowSettings.Run();
            _powerPoint.SlideShowWindows.Item(1).View.GotoSlide(3);
            PPTApplication.Instance.Refresh();

            Assert.Equal(DisplayMode.Presentation, PPTApplication.Instance.DisplayMode);
            Assert.Equal("Steps", PPTApplication.Instance.Current.Slide.SlideName);
            List<PPTShapeItem> steps = LinesByShape()["TextBox 3"];
            // A line break inside a paragraph without bullets gives a line each.
            Assert.Equal(new[] { "3. Mix", "4. Bake", "Serve", "warm" }, steps.ConvertAll(i => i.DisplayText));
            Assert.Equal(new[] { 3, 4 }, new[] { steps[0].Number, steps[1].Number });
            Assert.Equal(PPTBulletType.ppBulletNone, steps[2].BulletType);
        }

        [Fact]
        public void SlidesFromATemplateDeckGoInAfterTheCurrentSlide()
        {
            string template = Path.Combine(_dir, "template.ppt");
            File.WriteAllLines(template, new[]
            {
                "slide: Welcome",
                "shape: Question | title",
                "Pick one",
                "slide:",
                "shape: Choices | body",
                "* A",
            });
            _powerPoint.Presentations.Open(_deck);
            _powerPoint.ActiveWindow.View.GotoSlide(1);

            List<string> added = PPTApplication.Instance.AddSlideFromFile(template);

            // "Welcome" is taken in the deck, so both copies are named after their slide ids.
            Assert.Equal(2, added.Count);
            Assert.DoesNotContain("Welcome", added);
            bool busy;
            List<PPTSlide> slides = PPTApplication.Instance.GetSlides(_deck, out busy);
            Assert.False(busy);
            Assert.Equal(new[] { "Welcome", added[0], added[1], "Colours", "Steps" }, slides.ConvertAll(s => s.SlideName));
        }

        [Fact]
        public void GetSlidesOfADeckNotOpenReadsItWithoutKeepingItOpen()
        {
            bool busy;
            List<PPTSlide> slides = PPTApplication.Instance.GetSlides(_deck, out busy);

            Assert.False(busy);
            Assert.Equal(new[] { "Welcome", "Colours", "Steps" }, slides.ConvertAll(s => s.SlideName));
            Assert.Equal(0, _powerPoint.Presentations.Count);
        }
    }
}
