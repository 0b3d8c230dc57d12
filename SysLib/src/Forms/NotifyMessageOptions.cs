/*
 * Holds the settings for showing a notification message as a plain property bag: owner window,
 * caption, message text, an icon image, a background image, and text and background colours. Each
 * property just stores and returns its field with no checks, so a null owner or null images and
 * empty strings pass through unchanged. Until set, the text is empty, the images and owner are
 * null, and text is black on white.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SysLib.Forms
{
    /// <summary>
    /// NotifyMessageBoxOptions
    /// </summary>
    public sealed class NotifyMessageOptions
    {
        /// <summary>
        /// Null unless assigned.
        /// </summary>
        private IWin32Window _owner = null;
        private string _caption = string.Empty;
        private string _message = string.Empty;
        /// <summary>
        /// Backing field for the Image property, used as the icon; null means no icon.
        /// </summary>
        private Image _icon = null;
        private Image _bgImage = null;
        /// <summary>
        /// Defaults give black text on a white background until changed.
        /// </summary>
        private Color _foreColor = Color.Black;
        private Color _backColor = Color.White;

        /// <summary>
        /// Owner
        /// </summary>
        public IWin32Window Owner
        {
            set
            {
                _owner = value;
            }

            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Caption
        /// </summary>
        public string Caption
        {
            set
            {
                _caption = value;
            }

            get
            {
                return _caption;
            }
        }

        /// <summary>
        /// Message
        /// </summary>
        public string Message
        {
            set
            {
                _message = value;
            }

            get
            {
                return _message;
            }
        }

        /// <summary>
        /// Icon Image
        /// </summary>
        public Image Image
        {
            set
            {
                // The Image property sets the icon field, not _bgImage; the background goes
                // through BackgroundImage.
                _icon = value;
            }

            get
            {
                return _icon;
            }
        }

        /// <summary>
        /// Image for Background
        /// </summary>
        public Image BackgroundImage
        {
            set
            {
                _bgImage = value;
            }

            get
            {
                return _bgImage;
            }
        }

        /// <summary>
        /// Font Color
        /// </summary>
        public Color ForeColor
        {
            set
            {
                _foreColor = value;
            }

            get
            {
                return _foreColor;
            }
        }

        /// <summary>
        /// Background Color
        /// </summary>
        public Color BackColor
        {
            set
            {
                _backColor = value;
            }

            get
            {
                return _backColor;
            }
        }
    }
}
