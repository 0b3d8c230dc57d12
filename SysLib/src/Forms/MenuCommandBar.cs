using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SysLib.Forms
{
    /// <summary>
    /// A bar of menu commands. The bar paints its shelf and each command's reflection onto its
    /// window's bitmap; every command keeps its own floating window, placed over the bar at the
    /// offset where the command was drawn.
    /// </summary>
    public class MenuCommandBar : IDisposable
    {
        /// <summary>
        /// Height of the shelf and the space around and between the commands on it.
        /// </summary>
        private const int BarHeight = 40;
        private const int Padding = 10;
        private const int Spacing = 4;

        private MenuCommandCollection _commands;
        private CommandBarWIndow _window;

        public MenuCommandBar()
        {
            _commands = new MenuCommandCollection();
            _commands.SetCommandBar(this);
        }

        public void Dispose()
        {
            if (_commands != null)
            {
                _commands.Clear();
                _commands.SetCommandBar(null);
            }
            _window = null;
        }

        public MenuCommandCollection Commands
        {
            get { return _commands; }
        }

        /// <summary>
        /// The window the bar is painted on; the commands' windows are placed relative to it.
        /// </summary>
        public CommandBarWIndow Window
        {
            get { return _window; }
            set { _window = value; }
        }

        public void Show()
        {
            Show(true, true);
        }

        /// <summary>
        /// Repaints the bar; showWindow also shows the bar's window and showCommands the
        /// commands' windows. Show(false, false) is the repaint the commands ask for when their
        /// state changes.
        /// </summary>
        public void Show(bool showWindow, bool showCommands)
        {
            if (_window == null)
                return;

            DrawBar();

            if (showWindow && !_window.Visible)
                _window.Show();
            if (showCommands)
                _commands.Show();
        }

        public void Hide()
        {
            _commands.Hide();
            if (_window != null)
                _window.Hide();
        }

        /// <summary>
        /// Moves the commands' windows after the bar's window and raises them above it.
        /// </summary>
        public void Refresh()
        {
            _commands.UpdateWindowsPositions();
            _commands.BringToFront();
        }

        private void DrawBar()
        {
            int width = Padding * 2;
            for (int i = 0; i < _commands.Count; i++)
                width += _commands[i].GetSize().Width + (i > 0 ? Spacing : 0);

            using (Bitmap bmp = new Bitmap(width, BarHeight))
            {
                using (Graphics canvas = Graphics.FromImage(bmp))
                {
                    canvas.Clear(Color.Transparent);
                    Rectangle clientRect = new Rectangle(0, 0, width, BarHeight);
                    Rectangle shelf = new Rectangle(0, 0, width - 1, BarHeight - 1);
                    using (LinearGradientBrush brush = new LinearGradientBrush(clientRect, Color.FromArgb(160, 230, 230, 230), Color.FromArgb(160, 64, 64, 64), LinearGradientMode.Vertical))
                        canvas.FillRectangle(brush, shelf);
                    using (Pen pen = new Pen(Color.FromArgb(200, 32, 32, 32)))
                        canvas.DrawRectangle(pen, shelf);

                    int xOffset = Padding;
                    for (int i = 0; i < _commands.Count; i++)
                        xOffset += _commands[i].DrawCommand(canvas, clientRect, xOffset) + Spacing;
                }
                _window.SetBitmap(bmp, 255);
            }
        }
    }
}
