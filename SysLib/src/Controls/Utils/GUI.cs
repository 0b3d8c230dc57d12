using System;
using System.Reflection;
using System.Windows.Forms;

namespace SysLib.Controls.Utils
{
    /// <summary>
    /// Helpers for the look and speed of standard controls.
    /// </summary>
    public static class GUI
    {
        /// <summary>
        /// Turns on double buffering of a list or tree so that frequent updates do not flicker.
        /// </summary>
        public static void Boost(Control control)
        {
            if (control == null)
                return;
            PropertyInfo prop = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            prop.SetValue(control, true, null);
        }
    }
}
