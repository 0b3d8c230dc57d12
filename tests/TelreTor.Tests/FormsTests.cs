using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using TelreTor.Forms;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// The window bases under Xvfb: each opens, shows its placeholder art and hides; the command
    /// bar takes a click on a command; window layout is kept through FormConfigManager.
    /// </summary>
    public class FormsTests : IDisposable
    {
        private readonly string _dataHome = Path.Combine(Path.GetTempPath(), "FormsTests" + Guid.NewGuid().ToString("N"));
        private readonly string _oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public FormsTests()
        {
            // The layout file goes under the local application data folder: a temporary one here.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldDataHome);
            if (Directory.Exists(_dataHome))
                Directory.Delete(_dataHome, true);
        }

        private static Bitmap Art(string resourceClass, string name)
        {
            // Read under the names the resource classes use.
            return (Bitmap)new ResourceManager(resourceClass, typeof(CommandBarWindowBase).Assembly).GetObject(name);
        }

        private static Color Snapshot(Control window, int x, int y)
        {
            using (Bitmap shot = new Bitmap(window.Width, window.Height))
            {
                window.DrawToBitmap(shot, new Rectangle(0, 0, window.Width, window.Height));
                return shot.GetPixel(x, y);
            }
        }

        [Fact]
        public void PngWindowShowsItsArtAndHides()
        {
            Bitmap art = Art("TelreTor.Resources.TimeCounterImages", "Border2");
            TelreTorPNGWindowBase window = new TelreTorPNGWindowBase();
            window.SetBitmap(art, 255);
            window.ShowWindow();
            Application.DoEvents();

            Assert.True(window.IsVisible);
            Assert.Equal(art.Size, window.Size);
            Assert.Equal(art.GetPixel(30, 30).ToArgb(), Snapshot(window, 30, 30).ToArgb());

            window.HideWindow();
            Application.DoEvents();
            Assert.False(window.IsVisible);
            window.CloseWindow();
        }

        [Fact]
        public void BaseFormShowsItsArtHidesAndKeepsItsLayout()
        {
            Bitmap art = Art("TelreTor.Resources.OpsImages", "BlockSender");
            TelreTorBaseForm form = new TelreTorBaseForm();
            form.BackgroundImage = art;
            form.ShowWindow();
            Application.DoEvents();
            Assert.True(form.IsVisible);
            Assert.Equal(art.GetPixel(8, 8).ToArgb(), Snapshot(form, 8, 8).ToArgb());

            form.HideWindow();
            Application.DoEvents();
            Assert.False(form.IsVisible);

            // Closing saves the layout; the next window of the same type opens where it was.
            form.SetBounds(123, 77, 300, 200);
            form.CloseWindow();

            TelreTorBaseForm again = new TelreTorBaseForm();
            again.ShowWindow();
            Application.DoEvents();
            Assert.Equal(new Rectangle(123, 77, 300, 200), again.Bounds);
            again.CloseWindow();
        }

        [Fact]
        public void CommandBarShowsItsCommandsAndTakesAClick()
        {
            MenuCommandBar bar = new MenuCommandBar();
            CommandBarWindowBase window = new CommandBarWindowBase(bar);
            bar.Window = window;

            Bitmap art = Art("TelreTor.Resources.DeviceImages", "Play");
            ToggleMenuCommand toggle = new ToggleMenuCommand();
            toggle.SetBitmap(art);
            CycleMenuCommand cycle = new CycleMenuCommand();
            cycle.AddBitmap(art, "Play");
            cycle.AddBitmap(art, "Pause");
            bar.Commands.AddRange(new MenuCommand[] { cycle, toggle });

            MenuCommand clicked = null;
            toggle.OnClick += delegate(object sender, MenuCommandEventArgs e) { clicked = e.Command; };

            bar.Show();
            Application.DoEvents();
            Assert.True(window.Visible);

            // Each command has its own window over the bar, showing its art.
            Form toggleWindow = null;
            foreach (Form f in Application.OpenForms)
                if (f is MenuWindow && f.Visible && f.Left == window.Left + 10 + 40 + 4)
                    toggleWindow = f;
            Assert.NotNull(toggleWindow);
            Assert.Equal(art.GetPixel(8, 8).ToArgb(), Snapshot(toggleWindow, 20, 20).ToArgb());

            // A left click released on the command's window.
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(toggleWindow, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0) });
            Assert.Same(toggle, clicked);
            Assert.Equal(ToggleStatus.On, toggle.Status);

            // A disabled bar takes no clicks.
            bar.Disable();
            clicked = null;
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(toggleWindow, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0) });
            Assert.Null(clicked);

            bar.Hide();
            Application.DoEvents();
            Assert.False(window.Visible);
            Assert.False(toggleWindow.Visible);
            bar.Commands.Clear();
            window.CloseWindow();
        }
    }
}
