namespace TelreTor.Controls
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Describes a colour change passed to ColorChangedHandler: the new colour.
    /// </summary>
    public class ColorChangeArgs : EventArgs
    {
        private Color _color;

        public ColorChangeArgs(Color color)
        {
            _color = color;
        }

        public Color Color
        {
            get { return _color; }
        }
    }
}
