/*
 * Writes colored log entries into a RichTextBox. Every entry goes through Append(text, color),
 * which adds a line break, colors only the newly added range, and then parks the caret at the end
 * with the default color again. Info, Warning, Error, Success, Failed and Dump only pick one of
 * the stored colors before calling Append. All writing methods do nothing until a box is assigned,
 * and they stop once the box is being disposed. When the box grows past LimitLine lines, its whole
 * text is dropped before the next entry, so old output is discarded in one step rather than line
 * by line.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace SysLib.Components
{
    public class RichTextboxManager : System.ComponentModel.Component
    {
        //---------------------------
        // Private valiable
        //---------------------------
        private RichTextBox _control = null;
        /// <summary>
        /// Line count above which Append wipes the box; with 200, the wipe happens on the first
        /// Append made while more than 200 lines are present.
        /// </summary>
        private int _limitLine = 200;
        /// <summary>
        /// Color handed back to the caret after each write, so later text appended without a color,
        /// or typed by the user, stays in it.
        /// </summary>
        private Color _defaultTextColor = Color.Black;
        private Color _defaultErrColor = Color.Red;  
        private Color _defaultWarnColor = Color.RoyalBlue;
        private Color _defaultSuccessColor = Color.DarkGreen;
        private Color _defaultFailedColor = Color.Crimson;
        private Color _defaultDumpColor = Color.DimGray;

        //---------------------------
        // Constructor and Destructor
        //---------------------------
        public RichTextboxManager()
        {
        }

        public RichTextboxManager(RichTextBox control)
        {
            this.Control = control;
        }

        ~RichTextboxManager()
        {
            this._control = null;
            GarbageCollector.FreeGC(this);
        }

        //---------------------------
        // Public method and Porperty
        //---------------------------
        //--- Public Method
        public void Clear()
        {
            // Writing to a box that is missing or being torn down would fail, so the call is
            // silently dropped.
            if (this._control == null || this._control.Disposing || this._control.IsDisposed)
            {
                return;
            }

            this._control.Text = string.Empty;
            // Setting the default color again after the caret is placed at the end leaves no color
            // from the last entry for the next input.
            this._control.SelectionColor = this._defaultTextColor;
            this._control.Select(this._control.Text.Length, 0);
            this._control.SelectionColor = this._defaultTextColor;
        }

        public void Append(string text)
        {
            this.Append(text, this._defaultTextColor);
        }

        /// <summary>
        /// Adds text as one line in the given color, and text must not be null because EndsWith is
        /// called on it. For example, "Done" is added as "Done" plus Environment.NewLine, and only
        /// that added range is colored. Text that already ends in a line break is added unchanged,
        /// so no blank line is doubled.
        /// </summary>
        public void Append(string text, Color color)
        {
            if (this._control == null || this._control.Disposing || this._control.IsDisposed)
            {
                return;
            }

            // A LimitLine of 0 makes every entry replace the previous one as soon as the box holds
            // any text. A negative value clears the box before each entry.
            if (this._control.Lines != null && this._control.Lines.Length > this._limitLine)
            {
                this._control.Text = string.Empty;
            }

            // Start of the new entry, taken before appending so the later Select covers only the
            // added text.
            int index = this._control.Text.Length;
            string str = string.Empty;
            if (!text.EndsWith(Environment.NewLine) )
            {
                str = text + Environment.NewLine;
            }
            else
            {
                str = text;
            }
           
            // AppendText adds at the end whatever the current caret position is; the new range is
            // then selected so it can be colored.
            this._control.AppendText(str);
            this._control.Select(index, str.Length);
            this._control.SelectionColor = color;
            // Collapsing the selection at the end and restoring the default color keeps the next
            // entry, or user typing, from inheriting this entry's color.
            this._control.Select(this._control.Text.Length, 0);
            this._control.SelectionColor = this._defaultTextColor;
        }

        public void Info(string text)
        {
            this.Append(text);
        }

        public void Warning(string text)
        {
            this.Append(text, this._defaultWarnColor);
        }

        public void Error(string text)
        {
            this.Append(text, this._defaultErrColor);
        }

        /// <summary>
        /// Writes the full exception text, including type, message and stack trace, in the error
        /// color; a null exception writes nothing.
        /// </summary>
        public void Error(Exception ex)
        {
            if (ex == null)
            {
                return;
            }
            this.Append(ex.ToString(), this._defaultErrColor);
        }

        public void Success(string text)
        {
            this.Append(text, this._defaultSuccessColor);
        }

        public void Failed(string text)
        {
            this.Append(text, this._defaultFailedColor);
        }

        public void Dump(string text)
        {
            this.Append(text, this._defaultDumpColor);
        }

        //--- Public Porperty
        [Category("Settings")]
        [Description("Get/Set Target Control")]
        public RichTextBox Control 
        {
            get
            {
                return this._control;
            }
            set
            {
                if (this._control != value)
                {
                    this._control = value;
                }
            }
        }

        [Category("Settings")]
        [Description("Get/Set Limit Line")]
        public int LimitLine     
        {
            get
            {
                return this._limitLine;
            }
            set
            {
                if (this._limitLine != value)
                {
                    this._limitLine = value;
                }
            }
        }

        [Category("Settings")]
        [Description("Get/Set Default Text Color")]
        public Color DefaultTextColor
        {
            get
            {
                return this._defaultTextColor;
            }
            set
            {
                if (this._defaultTextColor != value)
                {
                    this._defaultTextColor = value;
                }
            }
        }

        [Category("Settings")]
        [Description("Get/Set Default Warning Color")]
        public Color DefaultWarningColor
        {
            get
            {
                return this._defaultWarnColor;
            }
            set
            {
                if (this._defaultWarnColor != value)
                {
                    this._defaultWarnColor = value;
                }
            }
        }

        [Category("Settings")]
        [Description("Get/Set Default Error Color")]
        public Color DefaultErrorColor
        {
            get
            {
                return this._defaultErrColor;
            }
            set
            {
                if (this._defaultErrColor != value)
                {
                    this._defaultErrColor = value;
                }
            }
        }

        [Category("Settings")]
        [Description("Get/Set Default Success Color")]
        public Color DefaultSuccessColor
        {
            get
            {
                return this._defaultSuccessColor;
            }
            set
            {
                if (this._defaultSuccessColor != value)
                {
                    this._defaultSuccessColor = value;
                }
            }
        }

        [Category("Settings")]
        [Description("Get/Set Default Failed Color")]
        public Color DefaultFailedColor
        {
            get
            {
                return this._defaultFailedColor;
            }
            set
            {
                if (this._defaultFailedColor != value)
                {
                    this._defaultFailedColor = value;
                }
            }
        }

        [Category("Settings")]
        [Description("Get/Set Default Dump Color")]
        public Color DefaultDumpColor
        {
            get
            {
                return this._defaultDumpColor;
            }
            set
            {
                if (this._defaultDumpColor != value)
                {
                    this._defaultDumpColor = value;
                }
            }
        }
    }
}
