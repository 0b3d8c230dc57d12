/*
 * Holds the settings for a message box as plain get/set properties with no validation, each backed
 * by one private field. Defaults are an OK button, no icon, dialog mode on, no background image,
 * and black text on white.
 */
namespace SysLib.Forms
{
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Text;


    public sealed class MessageBoxExOptions
    {
        #region Non-public member variables
        /// <summary>
        /// Starts null; no owner window is set unless the caller assigns one.
        /// </summary>
        private IWin32Window _owner;
        private string _caption = string.Empty;
        private string _message = string.Empty;
        private MessageBoxButtons _buttons = MessageBoxButtons.OK;
        private MessageBoxIcon _icon = MessageBoxIcon.None;
        /// <summary>
        /// Starts true, so dialog mode is on unless a caller sets it to false.
        /// </summary>
        private bool _isDialog = true;
        /// <summary>
        /// Null means no image; the text colours below are the only visual defaults.
        /// </summary>
        private Image _bgImage = null;
        private Color _foreColor = Color.Black;
        private Color _backColor = Color.White;
        #endregion

        #region Public properties
        public IWin32Window Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public MessageBoxButtons Buttons
        {
            get { return _buttons; }
            set { _buttons = value; }
        }

        public MessageBoxIcon Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public bool IsDialog
        {
            get { return _isDialog; }
            set { _isDialog = value; }
        }

        public Image BackgroundImage
        {
            get { return _bgImage; }
            set { _bgImage = value; }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }
        #endregion
    }
}
