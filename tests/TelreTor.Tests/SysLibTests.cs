using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SysLib;
using SysLib.Collections;
using SysLib.Components;
using SysLib.Configs;
using SysLib.Controls;
using SysLib.DataAccess;
using SysLib.Drawing;
using SysLib.Drawing.Images;
using SysLib.Forms;
using SysLib.IO;
using SysLib.Services;
using SysLib.Text;
using SysLib.Utils;
using SysLib.Xml;
using SysLib.Xml.Serialization;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// SysLib as a library, through its public calls: collections (L4), text (L5), the controls
    /// and forms not covered elsewhere (L7 ProcessMonitor, L8), drawing (L9), XML (L12) and
    /// services and add-ins (L14).
    /// </summary>
    public class SysLibTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "SysLibTests-" + Guid.NewGuid().ToString("N"));

        public SysLibTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        #region L4 Collections
        private class Settings : DynamicObject
        {
            public Settings()
            {
                PropertyMode = ObjectPropertyMode.Dynamic;
            }
        }

        public class Person
        {
            public string Name { get; set; }
            public int? Group { get; set; }
            public override string ToString() { return Name; }
        }

        [Fact]
        public void DynamicPropertiesShowAndEditInAPropertyGridAndResetToTheirDefault()
        {
            Settings settings = new Settings();
            settings.Properties.Add(new DynamicProperty("Port", typeof(int).FullName, "Network", "TCP port", "8080"));
            settings.Properties.Add(new DynamicProperty("Host", typeof(string)));
            Assert.Equal(-1, settings.Properties.Add(new DynamicProperty("Port", typeof(string))));
            settings["Host"] = "localhost";

            // A property grid reads the object through its type descriptor.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(settings);
            Assert.Equal(new[] { "Port", "Host" }, props.Cast<PropertyDescriptor>().Select(p => p.Name));
            PropertyDescriptor port = props["Port"];
            Assert.Equal(typeof(int), port.PropertyType);
            Assert.True(port.CanResetValue(settings)); // unset, the default can be applied

            using (Form form = new Form { ClientSize = new Size(300, 300) })
            {
                PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                form.Show();
                grid.SelectedObject = settings;
                Application.DoEvents();

                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                    root = root.Parent;
                GridItem[] items = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).ToArray();
                Assert.Equal("localhost", items.Single(i => i.Label == "Host").Value);
                GridItem portItem = items.Single(i => i.Label == "Port");
                Assert.Equal("Network", portItem.Parent.Label);

                // Typing a value into the grid and pressing Enter stores it, converted to the property's type.
                grid.SelectedGridItem = portItem;
                Application.DoEvents();
                Func<Control, IEnumerable<Control>> all = null;
                all = c => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(all(k)));
                TextBox editor = all(grid).OfType<TextBox>().Single();
                editor.Focus();
                editor.Text = "9000";
                Message enter = Message.Create(editor.Handle, 0x100 /* WM_KEYDOWN */, (IntPtr)Keys.Enter, IntPtr.Zero);
                editor.PreProcessMessage(ref enter);
                Application.DoEvents();
            }
            Assert.Equal(9000, settings["Port"]);
            Assert.True(port.CanResetValue(settings));
            port.ResetValue(settings);
            Assert.Equal(8080, settings["Port"]);
            Assert.False(port.CanResetValue(settings));
            Assert.False(props["Host"].CanResetValue(settings)); // no default
        }

        [Fact]
        public void ObjectsSortByTheirPropertiesInTurnAndContainersTrackEdits()
        {
            Person ann = new Person { Name = "ann", Group = 2 };
            Person bob = new Person { Name = "Bob", Group = 1 };
            Person cid = new Person { Name = "cid", Group = null };
            Person dan = new Person { Name = "Dan", Group = 2 };
            ArrayList people = new ArrayList { ann, dan, bob, cid };

            // In place, by Group then Name (ignoring case); a missing Group sorts first.
            SortedManager.Sort(people, new[] { "Group", "Name" });
            Assert.Equal(new object[] { cid, bob, ann, dan }, people.ToArray());
            // A Descending property sorts from high to low and puts its missing values last.
            SortedManager.Sort(people, new[] { "Group", "Name" }, new[] { "Group" });
            Assert.Equal(new object[] { ann, dan, bob, cid }, people.ToArray());
            // Given the element type, a sorted copy comes back (here through the emitted property access).
            IList copies = SortedManager.Sort(people, typeof(Person), new[] { "Name" }, new[] { "Name" }, true);
            Assert.Equal(new[] { "Dan", "cid", "Bob", "ann" }, copies.Cast<Person>().Select(p => p.Name));
            Assert.Equal(new int?[] { 2, null, 1, 2 }, copies.Cast<Person>().Select(p => p.Group));
            Assert.Equal(new object[] { ann, dan, bob, cid }, people.ToArray());
            Assert.DoesNotContain(ann, copies.Cast<Person>());
            // Without sort keys the copies keep the source's order.
            Assert.Equal(new[] { "ann", "Dan", "Bob", "cid" }, SortedManager.Sort(people, typeof(Person), new string[0], null, true).Cast<Person>().Select(p => p.Name));

            // The same rules through DynamicAccess; case-sensitive names put capitals first.
            EnhanceMultiPropertyComparer comparer = new EnhanceMultiPropertyComparer
            {
                Properties = new[] { "Name" }, UsedDynamicAccess = true, CaseSensitive = true
            };
            people.Sort(comparer);
            Assert.Equal(new object[] { bob, dan, ann, cid }, people.ToArray());

            // A container edits its data through its own descriptors and can undo the edit.
            ObjectContainerCollection list = new ObjectContainerCollection(typeof(Person));
            ObjectContainer container = list.Add((object)new Person { Name = "Eve", Group = 3 });
            list.Add((object)ann);
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(container);
            Assert.Equal(1, props["_No_"].GetValue(container));
            Assert.Equal(2, list[1]._No_);
            props["Name"].SetValue(container, "Zoe");
            Assert.Equal("Zoe", ((Person)container.Data).Name);
            Assert.True(container.HasChanged());
            container.Reject();
            Assert.Equal("Eve", ((Person)container.Data).Name);
            Assert.False(container.HasChanged());
        }
        #endregion

        #region L5 Text
        [Fact]
        public void TextSearchesFindPatternsAndTaggedTextAndNumbersChangeBase()
        {
            BoyerMooreSearcher anyCase = new BoyerMooreSearcher("Needle", false);
            Assert.Equal(9, anyCase.Search("haystack NEEDLE and needle"));
            Assert.Equal(20, anyCase.Search("haystack NEEDLE and needle", 10));
            Assert.Equal(20, new BoyerMooreSearcher("needle", true).Search("haystack NEEDLE and needle"));
            Assert.Equal(-1, new BoyerMooreSearcher("Needle", true).Search("haystack NEEDLE and needle"));

            // Tagged text: the matches edit the text they came from and keep later matches in place.
            StringEx text = new StringEx("<b>one</b> and <B>two</B> <b>open");
            MatchExCollection found = text.Search(TagsSearch.NewSearch("<b>", "</b>"));
            Assert.Equal(new[] { "one", "two" }, found.ToArray().Select(m => m.Value));
            found[0].Value = "three";
            Assert.Equal("<b>three</b> and <B>two</B> <b>open", text.Source);
            Assert.Equal("two", found[1].Value);
            MatchExCollection tags = text.Search(TagsSearch.NewSearch("<b>", "</b>", true, true));
            Assert.Equal(new[] { "<b>three</b>" }, tags.ToArray().Select(m => m.Value));
            // The end marker is looked for after the start marker, the next start after the end marker.
            StringEx quoted = new StringEx("say \"hi\" and \"bye\" <a>x</a><b>y</b>");
            Assert.Equal(new[] { "hi", "bye" }, quoted.Search(TagsSearch.NewSearch("\"", "\"")).ToArray().Select(m => m.Value));
            Assert.Equal(new[] { "a>x", "b>y" }, quoted.Search(TagsSearch.NewSearch("<", "</")).ToArray().Select(m => m.Value));

            // Query by example: the sample's properties that differ from a new object must match.
            Person ann = new Person { Name = "ann", Group = 2 }, bob = new Person { Name = "Bob", Group = 1 }, dan = new Person { Name = "Dan", Group = 2 };
            List<Person> people = new List<Person> { ann, bob, dan };
            Person sample = new Person { Group = 2 };
            Assert.Equal(new[] { ann, dan }, people.FindAll(Searcher<Person>.Match(sample)));
            sample.Name = "Dan";
            Assert.Equal(new[] { dan }, people.FindAll(Searcher<Person>.Match(sample)));
            Searcher<Person>.Reset(sample);
            Assert.Equal(people, people.FindAll(Searcher<Person>.Match(sample)));

            // Thai text (code page 874) is laid out in three printer rows: marks above, base characters, marks below.
            // "ปู่สิทธิ์": the tone mark of ปู่ goes above its consonant; sara i with thanthakhat is one combined code (154).
            Type thai = typeof(EscapeCommandPrinter).Assembly.GetType("SysLib.Components.ThaiText");
            byte[] word = { 187, 217, 232, 202, 212, 183, 184, 212, 236 };
            // The printer's form drops the last byte (the printer adds a space for it) and separates the rows by 10.
            byte[] printed = (byte[])thai.GetMethod("Format3Line", new[] { typeof(byte[]) }).Invoke(null, new object[] { word.Concat(new byte[] { 32 }).ToArray() });
            Assert.Equal(new byte[] { 27, 51, 16, 232, 212, 32, 154, 10, 187, 202, 183, 184, 10, 217, 32, 32, 32, 13, 27, 51, 6, 16 }, printed);
            byte[] rows = (byte[])thai.GetMethod("Format3Line", new[] { typeof(byte[]), typeof(int) }).Invoke(null, new object[] { word, 0 });
            Assert.Equal(new byte[] { 27, 51, 16, 232, 212, 32, 154, 16, 187, 202, 183, 184, 16, 217, 19, 27, 51, 6, 16 }, rows);

            Assert.Equal(new uint[] { 1, 0, 1, 0 }, Radix.ChangeBase(10, 2));
            Assert.Equal(new uint[] { 1, 0, 0, 0 }, Radix.ChangeBase(4096, 16));
            Assert.Equal(new uint[] { 0 }, Radix.ChangeBase(0, 7));
            Assert.Equal(1 << 30, Units.GB);
        }
        #endregion

        #region L7, L8 Controls and forms
        internal static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true).Single();
        }

        internal static Bitmap Shot(Control control)
        {
            Bitmap shot = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(shot, new Rectangle(0, 0, control.Width, control.Height));
            return shot;
        }

        [Fact]
        public void ProcessMonitorRunsTheCommandAndShowsItsOutputUntilTheExitCommand()
        {
            using (SysLib.Forms.ProcessMonitor form = new SysLib.Forms.ProcessMonitor())
            {
                form.Show();
                SysLib.Controls.ProcessMonitor monitor = (SysLib.Controls.ProcessMonitor)Find(form, "procMon");
                monitor.ExecutableName = "/bin/sh";
                Queue<string> commands = new Queue<string>(new[] { "echo first", "echo second", "EXIT" });
                Timer typing = new Timer { Interval = 200 };
                typing.Tick += (s, e) =>
                {
                    if (commands.Count == 0)
                        return;
                    ((TextBox)Find(monitor, "txtInput")).Text = commands.Dequeue();
                    ((Button)Find(monitor, "btnSend")).PerformClick();
                };
                typing.Start();
                try
                {
                    ((Button)Find(monitor, "btnStart")).PerformClick(); // returns when the shell ends
                }
                finally
                {
                    typing.Dispose();
                }
                DateTime until = DateTime.Now.AddSeconds(5);
                while (!monitor.OutputText.Contains("second") && DateTime.Now < until)
                    Application.DoEvents();

                Assert.False(monitor.IsRunning);
                Assert.Equal("first" + Environment.NewLine + "second" + Environment.NewLine, monitor.OutputText);
                Assert.True(Find(monitor, "btnStart").Enabled);
                Assert.False(Find(monitor, "btnStop").Enabled);
            }
        }

        [Fact]
        public void ControlsShowTheirDataUnderXvfb()
        {
            string file = Path.Combine(_dir, "views.mcdb2");
            File.WriteAllBytes(file, new byte[0]);
            ConnectionManager manager = new ConnectionManager();
            manager.Config = new MsAccessConfig { FileName = file, AutoDetectBroken = false };
            manager.ShareConnection = true;
            using (Form form = new Form { ClientSize = new Size(600, 400) })
            {
                HexView hex = new HexView { Bounds = new Rectangle(0, 0, 300, 100) };
                ImageProgressBar across = new ImageProgressBar { Bounds = new Rectangle(0, 100, 100, 20), Maximum = 100, Value = 30, ForeColor = Color.Red, BackColor = Color.White, Text = "|", TextColor = Color.Blue };
                ImageProgressBar upward = new ImageProgressBar { Bounds = new Rectangle(100, 100, 20, 100), Maximum = 100, Value = 30, ForeColor = Color.Red, BackColor = Color.White, Direction = ProgressDirection.Vertical };
                ReportListView report = new ReportListView { Bounds = new Rectangle(300, 0, 300, 200) };
                TableView tables = new TableView { Bounds = new Rectangle(0, 200, 300, 200) };
                ColumnView columns = new ColumnView { Bounds = new Rectangle(300, 200, 300, 200), TableView = tables };
                PieProgressBar pie = new PieProgressBar { Bounds = new Rectangle(120, 100, 80, 80), Minimum = 50, Maximum = 100, Value = 75, ForeColor = Color.Red };
                Indicator meter = new Indicator { Bounds = new Rectangle(200, 100, 60, 100), Maximum = 100, Value = 50 };
                form.Controls.AddRange(new Control[] { hex, across, upward, pie, meter, report, tables, columns });
                form.Show();
                try
                {
                    // The hex view lays the bytes out 16 to a row.
                    hex.Load(new byte[33]);
                    int threeRows = hex.AutoScrollMinSize.Height;
                    hex.Load(new byte[48]);
                    Assert.Equal(threeRows, hex.AutoScrollMinSize.Height);
                    hex.Load(new byte[49]);
                    Assert.True(hex.AutoScrollMinSize.Height > threeRows);

                    // 30 % of each bar is filled: the left part across, the bottom part upward.
                    using (Bitmap shot = Shot(across))
                    {
                        Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(3, 10).ToArgb());
                        Assert.Equal(Color.White.ToArgb(), shot.GetPixel(70, 10).ToArgb());
                        // The text is centred in the filled part.
                        Assert.Contains(Enumerable.Range(0, 30).Select(x => shot.GetPixel(x, 8)), c => c.B > 128 && c.R < 128);
                    }
                    using (Bitmap shot = Shot(upward))
                    {
                        Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(10, 85).ToArgb());
                        Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(10, 75).ToArgb());
                        Assert.NotEqual(Color.Red.ToArgb(), shot.GetPixel(10, 30).ToArgb());
                    }

                    // The pie sweeps clockwise from the top over the share of Minimum..Maximum:
                    // 75 of 50..100 is the right half, over a disc of half-bright ForeColor.
                    List<string> changes = new List<string>();
                    pie.ValueChanged += (s, e) => changes.Add("pie " + pie.Value);
                    Color dim = Color.FromArgb(127, 0, 0);
                    using (Bitmap shot = Shot(pie))
                    {
                        Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(60, 40).ToArgb());
                        Assert.Equal(dim.ToArgb(), shot.GetPixel(20, 40).ToArgb());
                    }
                    pie.Value = 50;
                    using (Bitmap shot = Shot(pie))
                        Assert.Equal(dim.ToArgb(), shot.GetPixel(60, 40).ToArgb());
                    pie.Value = 100;
                    using (Bitmap shot = Shot(pie))
                        Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(20, 40).ToArgb());
                    Assert.Equal(new[] { "pie 50", "pie 100" }, changes);

                    // The meter lights the same share of its 2-pixel bars (rounded up); the rest
                    // are dotted in half-bright ForeColor.
                    int bars = (meter.ClientSize.Height - 6 - 4 - meter.Font.Height - 4 + 1) / 3;
                    using (Bitmap shot = Shot(meter))
                    {
                        int litRows = Enumerable.Range(0, shot.Height).Count(y => Enumerable.Range(0, shot.Width).Any(x => shot.GetPixel(x, y).ToArgb() == Color.Lime.ToArgb()));
                        Assert.Equal(2 * (int)Math.Ceiling(bars / 2.0), litRows);
                    }

                    // The report list keeps one row per key within its group and updates it.
                    report.UpdateItem("Room A", "Ann", 3, "ok");
                    report.UpdateItem("Room B", "Bob", 1, "late");
                    report.UpdateItem("Room A", "Ann", 5, "ok");
                    Assert.Equal(2, report.ListView.Groups.Count);
                    Assert.Equal(2, report.ListView.Items.Count);
                    ListViewItem annRow = report.Caches["Room A"].Items["Ann"];
                    Assert.Equal(new[] { "Ann", "5", "ok" }, annRow.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

                    // The table view lists the database's tables; the column view follows its selection.
                    Assert.True(manager.Connect());
                    Assert.False(manager.ExecuteNonQuery("CREATE TABLE [Team] ([TeamID] COUNTER PRIMARY KEY, [TeamName] TEXT(50))").HasException);
                    tables.Manager = manager;
                    columns.Manager = manager;
                    Assert.Equal("Team", tables.Current.TableName);
                    Assert.Equal("Team", columns.TableName);
                    DataGridView grid = (DataGridView)Find(columns, "gridView");
                    Assert.Equal(2, grid.Rows.Count);
                }
                finally
                {
                    manager.Disconnect();
                }
            }
        }

        [Fact]
        public void MessageBoxExShowsTheMessageAndReturnsTheButtonPressed()
        {
            string shown = null;
            Timer answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                MessageBoxEx box = Application.OpenForms.OfType<MessageBoxEx>().FirstOrDefault();
                if (box == null)
                    return;
                answer.Stop();
                shown = box.Text + "|" + string.Join(",", box.Controls.Find("lbMessage", true).Select(c => c.Text))
                    + "|" + string.Join(",", new[] { "button1", "button2", "button3" }.Select(n => Find(box, n)).Where(b => b.Visible).Select(b => b.Text));
                new[] { "button1", "button2", "button3" }.Select(n => (Button)Find(box, n)).First(b => b.Visible && b.Text == "No").PerformClick();
            };
            answer.Start();
            try
            {
                DialogResult result = MessageBoxEx.Show(new MessageBoxExOptions
                {
                    Caption = "Save", Message = "Save the project?", Buttons = MessageBoxButtons.YesNoCancel, IsDialog = true
                });
                Assert.Equal(DialogResult.No, result);
                Assert.Equal("Save|Save the project?|Yes,No,Cancel", shown);
            }
            finally
            {
                answer.Dispose();
            }
        }
        #endregion

        #region L9 Drawing
        [Fact]
        public void ConvolutionBlursTheInsideAndRoundedPathsCutTheirCorners()
        {
            using (Bitmap bmp = new Bitmap(5, 5, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(Color.Black);
                bmp.SetPixel(2, 2, Color.FromArgb(180, 90, 255));
                Matrix3x3 box = new Matrix3x3();
                box.SetAll(1);
                box.Factor = 9;
                Assert.True(Convolution.Conv3x3(bmp, box));
                Assert.Equal(Color.FromArgb(20, 10, 28).ToArgb(), bmp.GetPixel(1, 1).ToArgb());
                Assert.Equal(Color.FromArgb(20, 10, 28).ToArgb(), bmp.GetPixel(2, 3).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(0, 0).ToArgb()); // the frame is kept
                box.Factor = 0;
                Assert.False(Convolution.Conv3x3(bmp, box));
            }

            RoundRectPath round = new RoundRectPath { Radius = 20, Rectangle = new Rectangle(0, 0, 100, 50) };
            using (GraphicsPath path = round.GetGraphicsPath())
            {
                Assert.True(path.IsVisible(50, 25));
                Assert.True(path.IsVisible(50, 1));
                Assert.False(path.IsVisible(1, 1));
                Assert.False(path.IsVisible(98, 48));
            }
            round.RoundConners = RoundConners.RightTop;
            using (GraphicsPath path = round.GetGraphicsPath())
            {
                Assert.True(path.IsVisible(1, 1));
                Assert.False(path.IsVisible(98, 1));
            }
        }

        [Fact]
        public void EnhancedImageStretchesOnlyTheMiddleOfItsNinePieces()
        {
            using (Bitmap frame = new Bitmap(10, 10))
            {
                using (Graphics g = Graphics.FromImage(frame))
                {
                    g.Clear(Color.Red);
                    g.FillRectangle(Brushes.Blue, 2, 2, 6, 6);
                }
                EnhancedImage image = new EnhancedImage(frame, 40, 30, new Insets(2, 2, 8, 8), 1f);
                Bitmap regular = (Bitmap)image.RegularImage;
                Assert.Equal(new Size(40, 30), regular.Size);
                // The corners keep their size; the middle stretches. (libgdiplus draws a piece
                // stretched in one direction only at its own size, so the edges are not checked.)
                foreach (Point corner in new[] { new Point(0, 0), new Point(39, 0), new Point(0, 29), new Point(39, 29), new Point(38, 28) })
                    Assert.Equal(Color.Red.ToArgb(), regular.GetPixel(corner.X, corner.Y).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), regular.GetPixel(20, 15).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), regular.GetPixel(34, 25).ToArgb());

                image.DrawCenter = false;
                Assert.Equal(0, ((Bitmap)image.RegularImage).GetPixel(20, 15).A);
                image.Opacity = 0.5f;
                Assert.InRange(((Bitmap)image.RegularImage).GetPixel(0, 0).A, 126, 129);
            }
        }
        #endregion

        #region L12 XML
        public class SavedLook
        {
            public ColorSerializer Back = new ColorSerializer();
            public ColorSerializer Fore = new ColorSerializer();
            public FontSerializer Font = new FontSerializer();
            public TypeSerializer Type = new TypeSerializer();
            public ImageSerializer Logo = new ImageSerializer();
            public XmlSettingCollection Settings = new XmlSettingCollection();
        }

        [Fact]
        public void SerialisersAndSettingsRoundTripThroughAnXmlFile()
        {
            SavedLook look = new SavedLook();
            look.Back.ConvertFrom(Color.Red);
            look.Fore.ConvertFrom(Color.FromArgb(128, 18, 52, 86));
            using (Font font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold | FontStyle.Italic))
                look.Font.ConvertFrom(font);
            look.Type.ConvertFrom(typeof(int));
            using (Bitmap logo = new Bitmap(2, 2))
            using (MemoryStream png = new MemoryStream())
            {
                logo.SetPixel(1, 0, Color.Lime);
                logo.Save(png, ImageFormat.Png);
                using (Image fromPng = Image.FromStream(png))
                    look.Logo.ConvertFrom(fromPng);
            }
            Assert.NotNull(look.Settings.Add("Port", "8080"));
            Assert.Equal(-1, look.Settings.Add(new XmlSetting(" port ", "9090")));
            look.Settings.Add("Host", "localhost");

            string file = Path.Combine(_dir, "sub", "look.xml");
            Assert.True(XmlManager.SaveToFile(file, look));
            SavedLook loaded = XmlManager.LoadFromFile<SavedLook>(file);

            Color back = (Color)loaded.Back.ConvertTo();
            Assert.True(back.IsNamedColor);
            Assert.Equal(Color.Red, back);
            Assert.Equal(Color.FromArgb(128, 18, 52, 86).ToArgb(), ((Color)loaded.Fore.ConvertTo()).ToArgb());
            using (Font font = (Font)loaded.Font.ConvertTo())
            {
                Assert.Equal(12f, font.Size);
                Assert.Equal(FontStyle.Bold | FontStyle.Italic, font.Style);
            }
            Assert.Equal(typeof(int), loaded.Type.ConvertTo());
            using (Bitmap logo = new Bitmap((Image)loaded.Logo.ConvertTo()))
                Assert.Equal(Color.Lime.ToArgb(), logo.GetPixel(1, 0).ToArgb());
            Assert.Equal(2, loaded.Settings.Count);
            Assert.Equal("8080", loaded.Settings.GetByKey(" PORT").Value);
        }
        #endregion

        #region L14 Services and add-ins
        [Fact]
        public void ServiceDescriptorLoadsAPlugInAndReleasesIt()
        {
            using (ServiceDescriptor descriptor = new ServiceDescriptor())
            {
                descriptor.RootDirectoryName = Paths.Assemblies.ApplicationDirectory;
                descriptor.ServiceName = "Phase2Service.dll";
                descriptor.Library.FileName = "Phase2Service.dll";

                IServiceEntry entry = descriptor.GetService();
                Assert.Equal(LibraryStatus.Loaded, descriptor.LoadStatus);
                Assert.Equal(ServiceStatus.Loaded, descriptor.Status);
                Assert.Equal("Phase2ServiceFactory", entry.UID);
                Assert.IsAssignableFrom<TelreTor.Networks.IPhase2ServerFactory>(entry);
                Assert.Same(entry, descriptor.GetService());

                descriptor.ReleaseService();
                Assert.False(descriptor.HasInstance);
                Assert.Equal(ServiceStatus.Unloaded, descriptor.Status);
                IServiceEntry again = descriptor.GetService();
                Assert.NotNull(again);
                Assert.NotSame(entry, again);
            }

            using (ServiceDescriptor missing = new ServiceDescriptor())
            {
                missing.RootDirectoryName = _dir;
                missing.ServiceName = "Nothing.dll";
                missing.Library.FileName = "Nothing.dll";
                Assert.Null(missing.GetService());
                Assert.Equal(LibraryStatus.Failed, missing.LoadStatus);
                Assert.Equal(ServiceStatus.Failed, missing.Status);
            }
        }

        [Fact]
        public void AddInConfigRoundTripsKeepsWin32LibrariesSharedAndLoadsItsService()
        {
            ServiceConfig config = new ServiceConfig { ServiceName = "Standard", LibraryFileName = "StandardMode.dll" };
            ReferenceLibraryInfo native = new ReferenceLibraryInfo { LibraryFileName = "ftd2xx.dll", LibraryMode = LibraryMode.Individual };
            native.LibraryType = LibraryType.Win32;
            Assert.Equal(LibraryMode.Share, native.LibraryMode);
            native.LibraryMode = LibraryMode.Individual;
            Assert.Equal(LibraryMode.Share, native.LibraryMode);
            config.References.Add(native);
            config.References.Add(new ReferenceLibraryInfo { LibraryFileName = "TelreTor.Core.dll", LibraryMode = LibraryMode.Individual });

            string file = Path.Combine(_dir, "Standard.config");
            Assert.True(XmlManager.SaveToFile(file, config));
            ServiceConfig loaded = XmlManager.LoadFromFile<ServiceConfig>(file);

            Assert.Equal("Standard", loaded.ServiceName);
            Assert.Equal("StandardMode.dll", loaded.Info.LibraryFileName);
            Assert.Equal(new[] { "ftd2xx.dll", "TelreTor.Core.dll" }, loaded.References.Select(r => r.LibraryFileName));
            Assert.Equal(LibraryType.Win32, loaded.References[0].LibraryType);
            Assert.Equal(LibraryMode.Share, loaded.References[0].LibraryMode);
            Assert.Equal(LibraryMode.Individual, loaded.References[1].LibraryMode);

            // A descriptor made from a config loads the plug-in after its references; a reference
            // that cannot load fails the whole library.
            Func<ServiceConfig, ServiceDescriptor> describe = c =>
            {
                ServiceDescriptor d = new ServiceDescriptor { RootDirectoryName = Paths.Assemblies.ApplicationDirectory, ServiceName = c.ServiceName };
                d.Library.FileName = c.LibraryFileName;
                foreach (ReferenceLibraryInfo reference in c.References)
                {
                    if (reference.LibraryType == LibraryType.Managed)
                        d.Library.AddReference(reference.LibraryFileName);
                    else
                        d.Library.AddLibrary(reference.LibraryFileName);
                }
                return d;
            };
            ServiceConfig phase2 = new ServiceConfig { ServiceName = "Phase2", LibraryFileName = "Phase2Service.dll" };
            phase2.References.Add(new ReferenceLibraryInfo { LibraryFileName = "TelreTorNetworks.dll" });
            Assert.True(XmlManager.SaveToFile(file, phase2));
            using (ServiceDescriptor descriptor = describe(XmlManager.LoadFromFile<ServiceConfig>(file)))
            {
                Assert.IsAssignableFrom<TelreTor.Networks.IPhase2ServerFactory>(descriptor.GetService());
                Assert.True(descriptor.Library.References.Single().Loaded);
                // Freed and loaded again, the library loads its reference again.
                descriptor.Library.FreeLibrary();
                descriptor.Library.LoadLibrary();
                Assert.True(descriptor.Library.Loaded);
                Assert.True(descriptor.Library.References.Single().Loaded);
            }
            phase2.References.Add(new ReferenceLibraryInfo { LibraryFileName = "Missing.dll" });
            using (ServiceDescriptor descriptor = describe(phase2))
            {
                Assert.Null(descriptor.GetService());
                Assert.False(descriptor.Library.Loaded);
                Assert.Equal(LibraryStatus.Failed, descriptor.LoadStatus);
            }
        }
        #endregion
    }
}
