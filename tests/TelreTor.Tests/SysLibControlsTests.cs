using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SysLib.Design;
using SysLib.Controls;
using SysLib.Drawing.Themes;
using SysLib.Forms;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// SysLib's own controls (L8) in a form under Xvfb: what they show and how they answer a
    /// click or a key through their own handlers; and the drawing themes (L9).
    /// </summary>
    public class SysLibControlsTests
    {
        private static void Raise(Control control, string handler, EventArgs e)
        {
            control.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        [Fact]
        public void HexViewKeepsItsHeaderWhileTheRowsScroll()
        {
            using (Form form = new Form { ClientSize = new Size(400, 300) })
            {
                HexView hex = new HexView { Bounds = new Rectangle(0, 0, 400, 300), BackColor = Color.White };
                form.Controls.Add(hex);
                form.Show();
                byte[] data = new byte[16 * 41];
                for (int i = 0; i < data.Length; i++)
                    data[i] = (byte)i;
                hex.Load(data);
                int rowHeight = hex.AutoScrollMinSize.Height;
                hex.Load(data.Take(16 * 40).ToArray());
                rowHeight -= hex.AutoScrollMinSize.Height;
                Assert.True(rowHeight > 5);

                using (Bitmap top = SysLibTests.Shot(hex))
                {
                    // Two rows down: the header stays; the third row moves up under it.
                    hex.AutoScrollPosition = new Point(0, 2 * rowHeight);
                    Raise(hex, "OnScroll", new ScrollEventArgs(ScrollEventType.SmallIncrement, 0, 2 * rowHeight, ScrollOrientation.VerticalScroll));
                    using (Bitmap scrolled = SysLibTests.Shot(hex))
                    {
                        for (int x = 0; x < 300; x++)
                        {
                            for (int y = 0; y < rowHeight; y++)
                            {
                                Assert.Equal(top.GetPixel(x, y), scrolled.GetPixel(x, y));
                                Assert.Equal(top.GetPixel(x, y + 3 * rowHeight), scrolled.GetPixel(x, y + rowHeight));
                            }
                        }
                        Assert.NotEqual(Enumerable.Range(0, 300).Select(x => top.GetPixel(x, rowHeight + rowHeight / 2)),
                            Enumerable.Range(0, 300).Select(x => scrolled.GetPixel(x, rowHeight + rowHeight / 2)));
                    }
                }
            }
        }

        [Fact]
        public void ReportListViewTellsWhichRowIsPickedAndDoubleClicked()
        {
            using (Form form = new Form { ClientSize = new Size(300, 200) })
            {
                ReportListView report = new ReportListView { Dock = DockStyle.Fill };
                form.Controls.Add(report);
                form.Show();
                report.UpdateItem("Room A", "Ann", 3, "ok");
                report.UpdateItem("Room A", "Bob", 1, "late");
                List<string> seen = new List<string>();
                report.OnItemSelected += (s, item) => seen.Add("picked " + item.Text);
                report.OnItemDoubleClick += (s, item) => seen.Add("double " + item.Text);

                Raise(report.ListView, "OnDoubleClick", EventArgs.Empty); // nothing picked yet
                report.Caches["Room A"].Items["Bob"].Selected = true;
                Raise(report.ListView, "OnDoubleClick", EventArgs.Empty);

                Assert.Equal(new[] { "picked Bob", "double Bob" }, seen);
                Assert.Equal("Bob", report.SelectedItem.Text);
            }
        }

        [Fact]
        public void ReportGroupFinalizedLeavesTheListViewAlone()
        {
            using (Form form = new Form { ClientSize = new Size(300, 200) })
            {
                ReportListView report = new ReportListView { Dock = DockStyle.Fill };
                form.Controls.Add(report);
                form.Show();
                report.UpdateItem("Room A", "Ann", 3, "ok");
                // The dropped group is finalized on the finalizer thread, which must not work the
                // list view (under Mono that killed the program).
                report.Caches.Remove("Room A");
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Assert.Single(report.ListView.Items);
            }
        }

        [Fact]
        public void NetMultiPingListsTheHostsTypedAndTheirReplies()
        {
            using (Form form = new Form { ClientSize = new Size(700, 300) })
            {
                NetMultiPing ping = new NetMultiPing { Dock = DockStyle.Fill };
                form.Controls.Add(ping);
                form.Show();
                TextBox host = (TextBox)SysLibTests.Find(ping, "txtPingHost");
                ListView rows = (ListView)SysLibTests.Find(ping, "lvHosts");
                foreach (string name in new[] { "127.0.0.1", "no-such-host.invalid" })
                {
                    host.Text = name;
                    ((Button)SysLibTests.Find(ping, "cmdAddHost")).PerformClick();
                }
                Assert.Equal(new[] { "127.0.0.1|-|-|-", "no-such-host.invalid|-|-|-" }, Rows(rows));

                ping.Start();
                try
                {
                    DateTime until = DateTime.Now.AddSeconds(15);
                    while (rows.Items.Cast<ListViewItem>().Any(r => r.SubItems[1].Text == "-") && DateTime.Now < until)
                        Application.DoEvents();
                }
                finally
                {
                    ping.Stop();
                }
                string[] shown = Rows(rows);
                Assert.StartsWith("127.0.0.1|Success|", shown[0]);
                Assert.EndsWith(" ms.|127.0.0.1", shown[0]);
                Assert.Equal("no-such-host.invalid|[no response.]|-|-", shown[1]);

                // The picked row is removed; Clear empties the list.
                rows.Items[0].Selected = true;
                ((Button)SysLibTests.Find(ping, "cmdRemoveHost")).PerformClick();
                Assert.Equal(new[] { "no-such-host.invalid|-|-|-" }, Rows(rows));
                ((Button)SysLibTests.Find(ping, "cmdClearHost")).PerformClick();
                Assert.Empty(rows.Items);
            }
        }

        private static string[] Rows(ListView rows)
        {
            return rows.Items.Cast<ListViewItem>().Select(r => string.Join("|", r.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToArray();
        }

        [Fact]
        public void SubFormHostsOneFormAndPassesItsKeysOn()
        {
            using (Form form = new Form { ClientSize = new Size(300, 200) })
            {
                SubForm sub = new SubForm { Bounds = new Rectangle(50, 50, 200, 100) };
                form.Controls.Add(sub);
                form.Show();
                List<string> seen = new List<string>();
                sub.ActiveFormLoaded += (s, e) => seen.Add("loaded");
                sub.ActiveFormClosed += (s, e) => seen.Add("closed");
                sub.KeyDown += (s, e) => seen.Add("key " + e.KeyCode);

                Form first = new Form { BackColor = Color.Blue };
                sub.ActiveForm = first;
                Application.DoEvents();
                Assert.Same(sub, first.Parent);
                Assert.True(first.Visible);
                Assert.Equal(sub.ClientRectangle, first.Bounds);
                using (Bitmap shot = SysLibTests.Shot(first))
                    Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(100, 50).ToArgb());

                Raise(first, "OnKeyDown", new KeyEventArgs(Keys.F5));

                // A new form replaces the first, which is closed.
                sub.ActiveForm = new Form();
                Assert.True(first.IsDisposed);
                Assert.Equal(new[] { "closed", "loaded", "key F5", "closed", "loaded" }, seen);
            }
        }

        [Fact]
        public void SubFormManagerGoesBackToTheEarlierFormAndShowsOnlyIt()
        {
            using (Form form = new Form { ClientSize = new Size(300, 200) })
            {
                SubForm sub = new SubForm { Bounds = new Rectangle(50, 50, 200, 100) };
                form.Controls.Add(sub);
                form.Show();
                SysLib.Components.SubFormManager manager = new SysLib.Components.SubFormManager { SubForm = sub };
                Form[] forms = { new Form(), new Form(), new Form() };
                foreach (Form shown in forms)
                    manager.ShowForm(shown);
                manager.CloseForm();
                Application.DoEvents();

                Assert.Same(forms[1], manager.Current);
                Assert.True(forms[2].IsDisposed);
                Assert.Equal(new[] { forms[1] }, sub.Controls.Cast<Control>().Where(c => c.Visible));
            }
        }

        [Fact]
        public void ConnectionConfigPanelMakesTheConfigPickedAndShowsItInItsGrid()
        {
            using (Form form = new Form { ClientSize = new Size(330, 500) })
            {
                ConnectionConfigPanel panel = new ConnectionConfigPanel { Dock = DockStyle.Fill };
                form.Controls.Add(panel);
                form.Show();
                int picked = 0;
                panel.SelectedIndexChanged += delegate { picked++; };
                ComboBox names = (ComboBox)SysLibTests.Find(panel, "cbConfigs");
                names.SelectedIndex = names.Items.IndexOf("MySQL (MyODBC)");

                Assert.IsType<SysLib.DataAccess.MySQLConfig>(panel.Current);
                Assert.Same(panel.Current, ((PropertyGrid)SysLibTests.Find(panel, "propGrid")).SelectedObject);
                Assert.Equal(1, picked);
            }
        }

        [Fact]
        public void MenuWindowShowsItsCommandAndTogglesItOnALeftClick()
        {
            MenuCommandBar bar = new MenuCommandBar();
            using (CommandBarWIndow window = new CommandBarWIndow(bar))
            using (Bitmap art = new Bitmap(40, 40))
            {
                using (Graphics g = Graphics.FromImage(art))
                    g.Clear(Color.Red);
                bar.Window = window;
                window.Location = new Point(100, 300);
                ToggleMenuCommand toggle = new ToggleMenuCommand();
                toggle.SetBitmap(art);
                bar.Commands.Add(toggle);
                // The pointer (another test may have left it anywhere) stays off the bar, so X sends no hover.
                Cursor.Position = Point.Empty;
                bar.Show();
                Application.DoEvents();
                try
                {
                    MenuWindow menu = Application.OpenForms.OfType<MenuWindow>().Single(f => f.Visible);
                    // Not hovered, the icon is the small copy with a see-through margin.
                    Assert.Equal(0, menu.Bitmap.GetPixel(2, 2).A);
                    Assert.Equal(Color.Red.ToArgb(), menu.Bitmap.GetPixel(20, 20).ToArgb());
                    Raise(menu, "OnMouseEnter", EventArgs.Empty);
                    Assert.Equal(Color.Red.ToArgb(), menu.Bitmap.GetPixel(2, 2).ToArgb());

                    // Only a left click toggles the command; switched on, its window rises.
                    int offTop = menu.Top;
                    Raise(menu, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 20, 20, 0));
                    Assert.Equal(ToggleStatus.Off, toggle.Status);
                    Raise(menu, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0));
                    Assert.Equal(ToggleStatus.On, toggle.Status);
                    Assert.True(menu.Top > offTop);
                    Raise(menu, "OnMouseLeave", EventArgs.Empty);
                    Assert.Equal(0, menu.Bitmap.GetPixel(2, 2).A);
                }
                finally
                {
                    bar.Hide();
                    toggle.Dispose();
                    bar.Dispose();
                }
            }
        }

        [Fact]
        public void EachThemeDrawsTheButtonStateAsked()
        {
            Color steelBlue = Color.FromArgb(70, 130, 180);
            Dictionary<Type, Color> pressedCentre = new Dictionary<Type, Color>();
            foreach (ThemeDrawing drawing in new ThemeDrawing[] { new Aqua(), new Hover3D(), new Macintosh(), new Office2003(), new OfficeXP(), new SoftGlassXP(), new WindowsXP() })
            {
                using (Bitmap normal = Draw(drawing, States.Normal, steelBlue))
                using (Bitmap pressed = Draw(drawing, States.MouseDown, steelBlue))
                {
                    Assert.True(Enumerable.Range(0, 60 * 24).Any(i => normal.GetPixel(i % 60, i / 60) != pressed.GetPixel(i % 60, i / 60)), drawing.GetType().Name);
                    pressedCentre[drawing.GetType()] = pressed.GetPixel(30, 12);
                }
            }
            // Flat pressed faces as the code mixes them from the theme colour (70, 130, 180):
            // OfficeXP overlays black at 50 on 75 % white over the theme: (208, 223, 236) -> (184, 207, 226);
            // Macintosh takes 70 % of the theme soft-lit by black: (19, 66, 127) -> (13, 46, 88);
            // Hover3D lays black at alpha 6 over the white back.
            Assert.Equal(Color.FromArgb(184, 207, 226).ToArgb(), pressedCentre[typeof(OfficeXP)].ToArgb());
            Assert.Equal(Color.FromArgb(13, 46, 88).ToArgb(), pressedCentre[typeof(Macintosh)].ToArgb());
            Assert.Equal(Color.FromArgb(249, 249, 249).ToArgb(), pressedCentre[typeof(Hover3D)].ToArgb());
        }

        private static Bitmap Draw(ThemeDrawing drawing, States state, Color theme)
        {
            Bitmap bmp = new Bitmap(60, 24);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                drawing.DrawRectangle(g, new Rectangle(0, 0, 60, 24), state, Color.White, theme, false);
            }
            return bmp;
        }

        /// <summary>
        /// The property grid's side of a drop-down edit: the user unchecks Top and checks Right.
        /// </summary>
        private class FlagPicker : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public string Offered;

            public void DropDownControl(Control control)
            {
                CheckedListBox box = (CheckedListBox)control;
                Offered = string.Join(",", box.Items.Cast<object>().Select((item, i) => item + (box.GetItemChecked(i) ? "+" : "")));
                box.SetItemChecked(box.Items.IndexOf(AnchorStyles.Top), false);
                box.SetItemChecked(box.Items.IndexOf(AnchorStyles.Right), true);
            }

            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
            public IContainer Container { get { return null; } }
            public object Instance { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
        }

        [Fact]
        public void FlagEditorOffersEachFlagCheckedAsSetAndReturnsThoseLeftChecked()
        {
            FlagPicker picker = new FlagPicker();
            object edited = new EnumFlagsEditor().EditValue(picker, picker, AnchorStyles.Top | AnchorStyles.Left);
            Assert.Equal("Top+,Bottom,Left+,Right", picker.Offered); // None has no bit to offer
            Assert.Equal(AnchorStyles.Left | AnchorStyles.Right, edited);
        }
    }
}
