/*
 * Keeps a back-stack of forms shown one at a time inside a SubForm host. ShowForm pushes the
 * current form onto the stack and makes the new one current; CloseForm closes the current form and
 * pops the previous one back. Both end in SetActiveForm, which hands the current form to the host.
 * A cache keyed by form type marks forms that CloseForm hides instead of closing, so they can be
 * shown again later. Assigning the host turns off its AutoDispose, because forms that are replaced
 * must stay alive on the stack to be shown again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SysLib.Controls;
using System.Drawing.Design;

namespace SysLib.Components
{
    [ToolboxItem(true)]
    public class SubFormManager : System.ComponentModel.Component
    {
        //---------------------------
        // Private valiable
        //---------------------------
        private Stack stack = new Stack();
        private SubForm subform = null;
        /// <summary>
        /// Form currently handed to the SubForm, or null when nothing is shown.
        /// </summary>
        private Form currentForm = null;
        private bool _autoSwapOrder = false;
        private bool _allowMultiInstance = true;
        /// <summary>
        /// Maps a form Type to one instance of it; only the first instance added for a type is
        /// kept.
        /// </summary>
        private Hashtable _cache = new Hashtable();

        //---------------------------
        // Constructor and Destructor
        //---------------------------
        public SubFormManager()
        {
            
        }

        ~SubFormManager()
        {
            this._cache.Clear();
            this._cache = null;
            this.stack.Clear();
            this.subform = null;
            this.currentForm = null;
        }

        //---------------------------
        // Public method and Porperty
        //---------------------------
        [DefaultValue(null)]
        [Category("SubForm")]
        [Description("Get/Set SubForm Control")]
        public SubForm SubForm
        {
            get
            {
                return this.subform;
            }
            set
            {
                this.SetSubForm(value);
            }
        }

        [Browsable(false)]
        public Form Current
        {
            get
            {
                return this.currentForm;
            }
        }

        [DefaultValue(false)]
        [Category("SubForm")]
        [Description("Get/Set Auto Swap Order. Like if Form is already in form chain if this option is true the exists instance will remove from chain and place on top most position")]
        public bool AutoSwapOrder
        {
            get
            {
                return this._autoSwapOrder;
            }
            set
            {
                this._autoSwapOrder = value;
            }
        }

        [DefaultValue(true)]
        [Category("SubForm")]
        [Description("Get/Set Allow Multi Instance. Like if Form is already in form chain if this option is true the new instance is not show and not append in chain")]
        public bool AllowMultiInstance
        {
            get
            {
                return _allowMultiInstance;
            }
            set
            {
                _allowMultiInstance = value;
            }
        }

        //-------------------------------
        // Private Function and procedure
        //------------------------------- 
        private void SetSubForm(SubForm value)
        {
            this.subform = value;
            if (subform != null)
            {
                // With AutoDispose on, the host would close each form it releases when the next
                // one is shown, which would destroy forms the stack still holds.
                subform.AutoDispose = false;
            }
        }

        /// <summary>
        /// Makes the SubForm display currentForm, and a null current form leaves the host empty.
        /// Without a host the stack is still kept, but nothing is displayed.
        /// </summary>
        private void SetActiveForm()
        {
            if (this.subform == null)
            {
                return;
            }

            if (this.currentForm != null)
            {
                this.subform.ActiveForm = this.currentForm;
            }
            else
            {
                this.subform.ActiveForm = null;
            }
        }

        public bool IsInCache(Type formType)
        {
            if (formType == null)
            {
                return false;
            }
            return this._cache.Contains(formType);
        }

        /// <summary>
        /// Checks by type, not by instance: any form whose type has a cached entry counts, even
        /// when it is a different instance.
        /// </summary>
        public bool IsInCache(Form formInstance)
        {
            if (formInstance == null)
            {
                return false;
            }
            return this.IsInCache(formInstance.GetType());
        }

        /// <summary>
        /// Null or disposed forms are ignored, and an existing entry for the same type is not
        /// replaced.
        /// </summary>
        public void AddToCache(Form form)
        {
            if (form == null || form.IsDisposed)
            {
                return;
            }
            
            if (!this._cache.Contains(form.GetType()))
            {
                this._cache.Add(form.GetType(), form);
            }
        }

        public void RemoveFromCache(Type formType)
        {
            if (formType == null)
            {
                return;
            }
            if (this._cache.Contains(formType))
            {
                this._cache.Remove(formType);
            }
        }

        /// <summary>
        /// Returns the cached instance for a type, or null when none is stored; the returned form
        /// is not checked for disposal here.
        /// </summary>
        public Form this[Type formType]
        {
            get
            {
                if (formType == null)
                {
                    return null;
                }

                if (this._cache.Contains(formType))
                {
                    Object obj = this._cache[formType];
                    if (obj != null && obj is Form)
                    {
                        return (Form)obj;
                    }
                }

                return null;
            }
        }
        
        //---------------------------
        // Public method
        //---------------------------
        /// <summary>
        /// Clear All Form not effect to SubForm.
        /// </summary>
        public void ClearForms()
        {
            // Closing errors are swallowed so that one failing form does not stop the rest from
            // being closed.
            foreach (Form frm in this.stack)
            {
                if (frm != null && !frm.IsDisposed)
                {
                    try
                    {
                        frm.Close();
                    }
                    catch (Exception)
                    { }
                }
            }
            this.stack.Clear();

            // Cached forms are closed too, so after this call nothing is kept hidden for reuse.
            foreach (Form frm in this._cache.Values)
            {
                if (frm != null && !frm.IsDisposed)
                {
                    try
                    {
                        frm.Close();
                    }
                    catch (Exception)
                    { }
                }
            }
            this._cache.Clear();

            if (this.currentForm != null && !this.currentForm.IsDisposed)
            {
                try
                {
                    currentForm.Close();
                }
                catch (Exception)
                { }
            }
            this.currentForm = null;
            
            this.SetActiveForm();
        }

        /// <summary>
        /// Does nothing when there is no current form or it is already disposed, and the stack is
        /// then left as it is. A form whose type is cached is only hidden, so it can be shown
        /// again.
        /// </summary>
        public void CloseForm()
        {
            if (this.currentForm != null && !this.currentForm.IsDisposed)
            {
                try
                {
                    if (!IsInCache(this.currentForm))
                    {
                        this.currentForm.Close();
                    }
                    else
                    {
                        this.currentForm.Hide();
                    }
                }
                catch (Exception)
                { }

                // The previous form becomes current; with an empty stack the host is left empty.
                if (this.stack.Count > 0)
                {
                    Object obj = this.stack.Pop();
                    if (obj != null)
                    {
                        this.currentForm = (Form)obj;
                    }
                }
                else
                {
                    this.currentForm = null;
                }

                this.SetActiveForm();
            }
        }

        /// <summary>
        /// Calls CloseForm once per stacked form plus once for the current form. For example, with
        /// C current and B and A stacked (count 2), there are three calls: C closes and B shows, B
        /// closes and A shows, then A closes and nothing is current.
        /// </summary>
        public void CloseForms()
        {
            int i = this.stack.Count;
            for(int k = 0 ; k < i;k++)
            {
                CloseForm();
            }
            CloseForm();
        }

        public void ShowForm(Form form)
        {
            if (form == null)
            {
                return;
            }

            // Check if MultiInstace not allow and new instance is exists of current form or child forms
            if (!this._allowMultiInstance)
            {
                // Matched by type, so a new instance of a form already shown or stacked is
                // dropped, and so is a repeat of the same instance.
                Type t = form.GetType();
                foreach (Form frm in this.stack)
                {
                    if (frm.GetType() == t)
                    {
                        return;
                    }
                }

                if (this.currentForm != null 
                    && !this.currentForm.IsDisposed 
                    && this.currentForm.GetType() == t)
                {
                    return;
                }
            }

            // Swap Order When Form already exists in chain
            if (this.stack.Contains(form) && this._autoSwapOrder)
            {
                // Takes this instance out of the stack while keeping the other forms in order. For
                // example, with C, B, A on the stack from the top, D current and ShowForm(B): C is
                // popped and kept, B is popped and dropped, and C is pushed back, giving C, A. D
                // is then pushed on top, and B becomes current.
                ArrayList tempStack = new ArrayList();
                
                // loop and remove all form that upper specified instance
                Form temp = (Form)this.stack.Pop();
                while (temp != form && temp != null)
                {
                    tempStack.Add(temp);
                    Object tempObj = this.stack.Pop();
                    if (tempObj != null && tempObj is Form)
                    {
                        temp = (Form)tempObj;
                    }
                    else
                    {
                        temp = null;
                    }
                }

                // loop and re-add all form that removed upper specified instance
                int tempStackSize = tempStack.Count - 1;
                // Pushing back from the last popped form to the first restores the original order.
                for(int tempStackIndex = tempStackSize ; tempStackIndex >= 0; tempStackIndex--)
                {
                    this.stack.Push(tempStack[tempStackIndex]);
                }
            }
            
            // The displaced form goes on the stack so CloseForm can bring it back, while a
            // disposed current form is dropped instead. Without AutoSwapOrder, a form already on
            // the stack keeps that entry as well.
            if (this.currentForm != null && !this.currentForm.IsDisposed)
            {
                this.stack.Push(this.currentForm);
            }

            this.currentForm = form;
            SetActiveForm();
        }
    }
}
