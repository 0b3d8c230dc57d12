using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SysLib.Office;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// L15: the Office wrappers on the PowerPoint stand-in, along the chained COMAccess path the
    /// program does not take (it calls COMInstance directly; see PowerPointTests).
    /// </summary>
    public class SysLibOfficeTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "SysLibOfficeTests-" + Guid.NewGuid().ToString("N"));
        private readonly string _deck;

        public SysLibOfficeTests()
        {
            Directory.CreateDirectory(_dir);
            _deck = Path.Combine(_dir, "quiz.ppt");
            File.WriteAllLines(_deck, new[] { "slide: Welcome", "slide: Colours", "slide: Steps" });
        }

        public void Dispose()
        {
            new PowerPoint.Application().Quit();
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ChainedAccessOpensADeckAndReadsEachSlide()
        {
            int wrappers = COMAccess.ObjectCount;
            List<string> names = new List<string>();
            int count;
            using (COMModel model = new COMModel(this, MethodBase.GetCurrentMethod()))
            {
                COMAccess access = new COMAccess(model).Begin(COMInstance.CreateAutomation("PowerPoint.Application"));
                COMAccess slides = access.Get("Presentations").CallFunc("Open", _deck).Get("Slides");
                slides.Read<int>("Count", out count).ForEach(count, args =>
                {
                    string name;
                    args.Begin().Read<string>("Name", out name);
                    names.Add(name);
                    args.EndSub();
                });

                // A member the object does not have keeps the default and counts as an error.
                string missing;
                slides.Read<string>("Title", "none", out missing);
                Assert.Equal("none", missing);
                Assert.Equal(1, model.ErrorCount);

                Assert.Same(access, slides.EndSub().EndSub().EndSub());
                access.End();
                access.Dispose();
            }

            Assert.Equal(3, count);
            Assert.Equal(new[] { "Welcome", "Colours", "Steps" }, names);
            Assert.Equal(wrappers, COMAccess.ObjectCount);
        }
    }
}
