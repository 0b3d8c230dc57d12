using System.Windows.Forms;

namespace SysLib.IO
{
    /// <summary>
    /// Options for the open and save file dialogs of <see cref="FileTypes"/>; null or empty values
    /// leave the dialog's own defaults.
    /// </summary>
    public class DialogOptions
    {
        /// <summary>
        /// Gets or sets the dialog title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the folder the dialog starts in.
        /// </summary>
        public string InitialDirectory { get; set; }

        /// <summary>
        /// Gets or sets the extension added when the user types a name without one.
        /// </summary>
        public string DefaultExt { get; set; }

        /// <summary>
        /// Gets or sets the window the dialog is modal to.
        /// </summary>
        public IWin32Window Owner { get; set; }

        /// <summary>
        /// Creates options with the given title.
        /// </summary>
        public static DialogOptions Create(string title)
        {
            DialogOptions options = new DialogOptions();
            options.Title = title;
            return options;
        }
    }
}
