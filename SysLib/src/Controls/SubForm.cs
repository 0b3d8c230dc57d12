/*
 * Hosts one Form at a time inside a user control. Setting ActiveForm releases the previous form
 * and then attaches the new one, making it borderless, hiding it from the taskbar, showing it at
 * this control's size and subscribing to its KeyDown and Closed events. AutoDispose decides
 * whether a released form is closed or only hidden. Resizes and focus of this control are passed
 * on to the attached form, its key presses are raised as this control's KeyDown, and closing the
 * parent window releases it as well. ActiveFormLoaded fires after each attach, and
 * ActiveFormClosed fires after each release.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SysLib.Controls
{
    [ToolboxItem(true)]
    public class SubForm : UserControl
    {
        private const int WS_EX_CLIENTEDGE = 0x200;
        private const int WS_BORDER = 0x800000;

        //---------------------------
        // Private valiable
        //---------------------------
        private NativeChildControl controller = new NativeChildControl();
        private Form FChild = null;
        /// <summary>
        /// When true, a released form is closed; when false it is only hidden.
        /// </summary>
        private bool bAutoDispose = true;
        private bool bAutoFocus = true;
        
        //---------------------------
        // Constructor and Destructor
        //---------------------------
        public SubForm()
        {
            this.FChild = null;
        }

        ~SubForm()
        {
            this.DetactForm();
            this.FChild = null;
        }

        //---------------------------
        // Public method and Porperty
        //---------------------------
        public Form ActiveForm
        {
            get
            {
                return FChild;
            }
            // Every assignment first releases the current form, so ActiveFormClosed fires even
            // when nothing was attached or the value is null. Assigning null only releases.
            set
            {
                this.DetactForm();
                this.FChild = value;
                if(value != null)
                {
                    this.AttactForm();
                }
            }
        }

        [Description("Get/Set Auto Dispose. If this property is set. When ActiveForm Property is set again the last attached Form will automatically call Dispose method for free resource.")]
        [Category("Sub Forms")]
        public bool AutoDispose
        {
            get
            {
                return bAutoDispose;
            }
            set
            {
                this.bAutoDispose = value;
            }
        }

        [Description("Get/Set Auto Focus. If this property is set. When New Form is Attach the attached form will auto retrived Focus.")]
        [Category("Sub Forms")]
        public bool AutoFocus
        {
            get
            {
                return this.bAutoFocus;
            }
            set
            {
                this.bAutoFocus = value;
            }
        }

        //-------------------------------
        // Private Function and procedure
        //-------------------------------
        private void AttactForm()
        {
            if (this.FChild == null || this.FChild.Disposing || this.FChild.IsDisposed)
            {
                return;
            }

            // Removing the border and taskbar entry leaves only the form's client content visible
            // inside this control.
            this.FChild.FormBorderStyle = FormBorderStyle.None;
            this.FChild.ShowInTaskbar = false;

            // The controller's parent is set only on the first attach and reused afterwards.
            if (this.controller .ParentControl == null)
            {
                this.controller.ParentControl = this;
            }

            this.controller.ActiveControl = FChild;
            this.controller.Dock = DockStyle.Fill;
            
            this.FChild.Show();
            // Size is set after Show to match this control; later size changes are handled in
            // OnResize.
            this.FChild.Size = this.Size;
            this.FChild.Refresh();

            // Handlers are added after Show, so events raised while the form is being shown are
            // not forwarded.
            this.FChild.KeyDown += FrmKeyDown;
            this.FChild.Closed += FrmFormClosed;

            if (activeFormLoadedHandler != null)
            {
                this.activeFormLoadedHandler(this, EventArgs.Empty);
            }
        }

        private void DetactForm()
        {
            if (this.FChild != null && !this.FChild.Disposing && !this.FChild.IsDisposed)
            {
                // Handlers are removed before closing so that FrmFormClosed does not also run for
                // this deliberate release.
                this.FChild.KeyDown -= FrmKeyDown;
                this.FChild.Closed -= FrmFormClosed;
                try
                {
                    // With AutoDispose off the form is only unhooked and hidden, not closed, so its
                    // owner can show it again later.
                    if (this.FChild != null && !this.FChild.Disposing && !this.FChild.IsDisposed && bAutoDispose)
                    {
                        this.FChild.Close();
                    }
                    else
                    {
                        this.FChild.Hide();
                    }
                }
                catch (Exception) { }
            }

            // FChild is cleared even when the form was already disposed, so a form that closed on
            // its own is dropped here too.
            this.controller.ActiveControl = null;
            this.FChild = null;

            // Raised on every call, including when no form was attached.
            if (activeFormClosedHandler != null)
            {
                this.activeFormClosedHandler(this, EventArgs.Empty);
            }
        }

        private void FrmFormClosed(object sender, EventArgs e)
        {
            // Reports a form that closed by itself; FChild is not cleared here.
            if (this.FChild != null && !this.FChild.Disposing && !this.FChild.IsDisposed)
            {
                if (this.activeFormClosedHandler != null)
                {
                    this.activeFormClosedHandler(this, EventArgs.Empty);
                }
            }
        }

        private void FrmKeyDown(object sender, KeyEventArgs e)
        {
            // Lets handlers on this control see keys pressed in the embedded form.
            this.OnKeyDown(e);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                return cp;
            }
        }

        //-------------------------------
        // Protected Function and precedure

        protected override void OnGotFocus(EventArgs e)
        {
            // Focus is passed on to the embedded form only while AutoFocus is on.
            if (this.FChild != null && !FChild.Disposing && !FChild.IsDisposed && this.AutoFocus)
            {
                this.FChild.Focus();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            if (this.FChild != null && !this.FChild.Disposing && !this.FChild.IsDisposed)
            {
                // ClientRectangle starts at 0,0, so the form fills the whole client area.
                this.FChild.Location = this.ClientRectangle.Location;
                this.FChild.Size = this.ClientRectangle.Size;
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // ParentForm is known only once this control sits on a form; from then on, closing
            // that form releases the embedded one.
            if (this.ParentForm != null && !this.ParentForm.Disposing && !this.ParentForm.IsDisposed)
            {
                this.ParentForm.FormClosing += this.ParentForm_FormClosing;
            }
        }

        private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Handlers that ran earlier may have cancelled the close, and in that case the
            // embedded form is kept.
            if (!e.Cancel)
            {
                this.DetactForm();
            }
        }

        //---------------------------
        // Event
        //---------------------------
        private EventHandler activeFormLoadedHandler;
        private EventHandler activeFormClosedHandler;

        [Description("Occur when Active Form Loaded")]
        [Category("Sub Forms")]
        public event EventHandler ActiveFormLoaded
        {
            add {
                activeFormLoadedHandler = (EventHandler)System.Delegate.Combine(activeFormLoadedHandler, value);
            }
            remove
            {
                activeFormLoadedHandler = (EventHandler)System.Delegate.Remove(activeFormLoadedHandler, value);
            }
        }

        [Category("Sub Forms")]
        [Description("Occur when Active Form Closed")]
        public event EventHandler ActiveFormClosed
        {
            add
            {
                activeFormClosedHandler = (EventHandler)System.Delegate.Combine(activeFormClosedHandler, value);
            }
            remove
            {
                activeFormClosedHandler = (EventHandler)System.Delegate.Remove(activeFormClosedHandler, value);
            }
        }
    }
}
