// Stand-in for Microsoft PowerPoint (the "PowerPoint.Application" automation server): its small
// window. It lists the slides of the active presentation; picking one selects it in the window
// (or shows it, during the slide show), as clicking a slide in PowerPoint would. Buttons open a
// deck, save it, and start or end the slide show. Closing the window quits the stand-in.
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace PowerPoint
{
    internal class StandInWindow : Form
    {
        private readonly Application _app = new Application();
        private readonly ListBox _slides = new ListBox();
        private readonly TextBox _text = new TextBox();
        private readonly Label _state = new Label();
        private readonly Timer _timer = new Timer();
        private bool _filling;

        public StandInWindow()
        {
            Text = "PowerPoint (stand-in)";
            Size = new Size(520, 380);
            StartPosition = FormStartPosition.CenterScreen;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            buttons.Controls.Add(MakeButton("Open...", OpenDeck));
            buttons.Controls.Add(MakeButton("Save", delegate { _app.ActivePresentation.Save(); }));
            buttons.Controls.Add(MakeButton("Start show", delegate { _app.ActivePresentation.SlideShowSettings.Run(); }));
            buttons.Controls.Add(MakeButton("End show", delegate { if (_app.SlideShowWindows.Count > 0) _app.SlideShowWindows.Item(1).View.Exit(); }));

            _state.Dock = DockStyle.Bottom;
            _slides.Dock = DockStyle.Left;
            _slides.Width = 180;
            _slides.SelectedIndexChanged += SlidePicked;
            _text.Dock = DockStyle.Fill;
            _text.Multiline = true;
            _text.ReadOnly = true;
            _text.ScrollBars = ScrollBars.Vertical;

            Controls.Add(_text);
            Controls.Add(_slides);
            Controls.Add(buttons);
            Controls.Add(_state);

            _timer.Interval = 500;
            _timer.Tick += delegate { UpdateView(); };
            _timer.Start();
            UpdateView();
        }

        private Button MakeButton(string text, Action action)
        {
            Button b = new Button { Text = text, AutoSize = true };
            b.Click += delegate
            {
                try { action(); UpdateView(); }
                catch (Exception ex) { MessageBox.Show(this, ex.Message, Text); }
            };
            return b;
        }

        private void OpenDeck()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    _app.Presentations.Open(dlg.FileName);
            }
        }

        private void SlidePicked(object sender, EventArgs e)
        {
            if (_filling || _slides.SelectedIndex < 0)
                return;
            if (_app.SlideShowWindows.Count > 0)
                _app.SlideShowWindows.Item(1).View.GotoSlide(_slides.SelectedIndex + 1);
            else
                _app.ActiveWindow.View.GotoSlide(_slides.SelectedIndex + 1);
            UpdateView();
        }

        /// <summary>Mirrors the shared state, which the automation side may change at any time.</summary>
        private void UpdateView()
        {
            Presentation pres;
            Slide current = null;
            bool show;
            lock (Application.Sync)
            {
                show = Application.Show != null;
                pres = show ? Application.Show.Presentation : Application.Active;
                if (show)
                    current = Application.Show.View.Slide;
                else if (pres != null && pres.SelectedIndex > 0)
                    current = pres.SlideList[pres.SelectedIndex - 1];
            }

            _filling = true;
            _slides.BeginUpdate();
            _slides.Items.Clear();
            if (pres != null)
            {
                foreach (Slide s in pres.SlideList.ToArray())
                    _slides.Items.Add(s.Name);
                if (current != null)
                    _slides.SelectedIndex = current.SlideIndex - 1;
            }
            _slides.EndUpdate();
            _filling = false;

            _text.Text = current == null ? string.Empty : SlideText(current);
            _state.Text = pres == null ? "No presentation open." : (show ? "Slide show: " : "Normal view: ") + pres.FullName;
        }

        private static string SlideText(Slide slide)
        {
            StringBuilder sb = new StringBuilder();
            lock (Application.Sync)
            {
                foreach (Shape shape in slide.ShapeList)
                {
                    sb.Append('[').Append(shape.Name).Append(']').AppendLine();
                    for (int i = 0; i < shape.Paragraphs.Count; i++)
                    {
                        Paragraph p = shape.Paragraphs[i];
                        string mark = p.BulletType == Paragraph.BULLET_UNNUMBERED ? "* " : p.BulletType == Paragraph.BULLET_NUMBERED ? shape.NumberOf(i) + ". " : string.Empty;
                        sb.Append("  ").Append(mark).Append(p.Text).AppendLine();
                    }
                }
            }
            return sb.ToString();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _timer.Stop();
            _app.Quit();
            base.OnFormClosed(e);
        }
    }
}
