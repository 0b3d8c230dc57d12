/*
 * Base for components that attach to a Windows Form. The host form is set through ActiveForm or
 * SetActiveForm, or at design time is taken from the designer's root component. At run time,
 * setting a form unhooks the handlers from the old form and hooks Load, Closing, HandleCreated and
 * BindingContextChanged on the new one. Each handler calls a virtual OnActiveForm method, and all
 * but HandleCreated then raise a matching public event. ISynchronizeInvoke is forwarded to that
 * form so callers can reach its thread; with no form, the calls return null and InvokeRequired is
 * false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;

using SysLib.Reflection ;

namespace SysLib.Components
{
	/// <summary>
	/// &lt;WindoosFormComponent enables other components to run within main form.&gt; 
	/// </summary>
    [System.ComponentModel.ToolboxItem ( false )  ]
	public abstract class WindowsFormsComponent :  System.ComponentModel.Component ,
		ISynchronizeInvoke
	{
		public WindowsFormsComponent()
		{
		}

 

		/// <summary>
		/// The current host form; handlers are hooked on it only outside design mode.
		/// </summary>
		Form form;

		#region Container

		/// <summary>
		/// Kept so Dispose can remove the component from the same container it joined.
		/// </summary>
		private IContainer icontainer;
            
		/// <summary>
		/// Joining the container gives designer support and disposal together with the container.
		/// </summary>
		public WindowsFormsComponent(IContainer container)
			: this()
		{
			// Toolbox Support.
            if (container != null)
            {
                container.Add(this);
            }
            icontainer = container;
		}

		protected override void Dispose(bool disposing)
		{
            if (disposing && icontainer != null)
            {
                icontainer.Remove(this);
            }
			base.Dispose(disposing);

		}
		#endregion

		#region Destructor
		~WindowsFormsComponent()
		{
            // Outside design mode the finalizer detaches its handlers from the form before
            // dropping the reference.
            if (!DesignMode  )
			{
				UnHookFormEvents();
				form = null;
			}
			GarbageCollector.FreeGC(this);
		}
		#endregion


        protected void RaiseEvent(Delegate del, params object[] args )
        {
            // A null delegate means there are no subscribers, so nothing is invoked.
            if ( del == null  )
            {
                return;
            }


            DelegateInvoker.Invoke(del, args);
 

        }

        #region Event Happen From Active Form

		void HookFormEvents()
		{
			if (form != null)
			{
				form.Closing +=new CancelEventHandler(ActiveForm_Closing);
				form.Load +=new EventHandler(ActiveForm_Load);
				form.HandleCreated +=new EventHandler(ActiveForm_HandleCreated);
				form.BindingContextChanged +=new EventHandler(ActiveForm_BindingContextChanged);
			}
		}

		void UnHookFormEvents()
		{
			if (form != null)
			{
				// Removing fresh delegate instances works because delegates compare equal by
				// target and method.
				form.Closing -= new CancelEventHandler(ActiveForm_Closing);
				form.Load -= new EventHandler(ActiveForm_Load);
				form.HandleCreated -= new EventHandler(ActiveForm_HandleCreated);
				form.BindingContextChanged -= new EventHandler(ActiveForm_BindingContextChanged);
			}
		}

		private void ActiveForm_Load(object sender, EventArgs e)
		{
			OnActiveFormLoad(sender, e);
            if (ActiveFormLoad != null )
			{
                // Subscribers receive this component as sender and empty arguments, not the
                // form's. For Closing the CancelEventArgs are not passed on, so only an
                // OnActiveFormClosing override can cancel the close.
                ActiveFormLoad(this, EventArgs.Empty);
			}
		}

		private void ActiveForm_Closing(object sender, CancelEventArgs e)
		{
			OnActiveFormClosing(sender, e);
            if (ActiveFormClosing != null)
			{
                ActiveFormClosing(this, EventArgs.Empty);
			}
		}


		private void ActiveForm_HandleCreated(object sender, EventArgs e)
		{
			// HandleCreated has no public event; only the override sees it.
			OnActiveFormHandleCreated(sender, e);
		}


		private void ActiveForm_BindingContextChanged(object sender, EventArgs e)
		{
			
			OnActiveFormBindingContextChanged(sender, e );
            if (ActiveFormBindingContextChanged != null)
			{
                ActiveFormBindingContextChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Overridable Methods
		protected virtual void OnActiveFormClosing(object sender, CancelEventArgs e)
		{}

		protected virtual void OnActiveFormLoad(object sender, EventArgs e)
		{}
 
		protected virtual void OnActiveFormHandleCreated(object sender, EventArgs e)
		{
		}

		protected virtual void OnActiveFormBindingContextChanged(object sender, EventArgs e)
		{
		}

		protected virtual void OnActiveFormChanging()
		{}

		protected virtual void OnActiveFormChanged()
		{}
		#endregion
 


		#region Attribute Properties
		protected IContainer HostContainer { get { return icontainer; } }

		[System.ComponentModel.Browsable(false)]
		public Form ActiveForm
		{
			get
			{
				// At design time with no form set, the designer host's root component is used when
				// it is a Form, and it is cached in form.
				if (form == null  && DesignMode  )
				{
                    IDesignerHost dh = GetService(typeof(IDesignerHost)) as IDesignerHost;
					if (dh != null)
					{
                        form = dh.RootComponent as Form;
					}
				} 
				return form;
			}

			set
			{
                // At run time the form can be set only once: setting it while none is set, or
                // setting the same form again, passes; a different form throws.
                if ( !DesignMode && form != null && form != value )
                {
                    throw new System.InvalidOperationException("Cannot set form at runtime."); 
                }

				if ( !DesignMode)
				{
					UnHookFormEvents();
				}
				// OnActiveFormChanging still sees the old form and OnActiveFormChanged sees the
				// new one; ActiveFormChanged is raised only after the new form is hooked.
				OnActiveFormChanging();
				form = value;
				OnActiveFormChanged();

				if ( !DesignMode)
				{
					HookFormEvents();
				}

				 
				if (ActiveFormChanged != null)
				{
                    ActiveFormChanged(this, EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Set Active Form
		/// <summary>
		/// Same sequence as the ActiveForm setter but without the run-time check, so it can swap a
		/// form that is already set.
		/// </summary>
		public void SetActiveForm(Form value)
		{
			if ( !DesignMode)
			{
				UnHookFormEvents();
			}
			OnActiveFormChanging();
			form = value;
			OnActiveFormChanged();

			if ( !DesignMode)
			{
				HookFormEvents();
			}

			if (ActiveFormChanged != null)
			{
                ActiveFormChanged(this, EventArgs.Empty);
			}

		}
		#endregion

		#region Events
		[Category("Forms")]
		public event EventHandler ActiveFormChanged;
		[Category("Forms")]
		public event EventHandler ActiveFormBindingContextChanged;
		[Category("Forms")]
		public event EventHandler ActiveFormClosing;
		[Category("Forms")]
		public event EventHandler ActiveFormLoad;
		#endregion

        #region ISynchronizeInvoke Members


        IAsyncResult ISynchronizeInvoke.BeginInvoke(Delegate method, object[] args)
        {
            // Uses the ActiveForm getter, which at design time can also find the form through the
            // designer host.
            if ( ActiveForm == null )
            {
                return null ;
            }

            return ((ISynchronizeInvoke)ActiveForm).BeginInvoke(method, args);

        }

        object ISynchronizeInvoke.EndInvoke(IAsyncResult result)
        {
           
            if (ActiveForm == null)
            {
                return null;
            }

            return ((ISynchronizeInvoke)ActiveForm).EndInvoke(result);
        }

        object ISynchronizeInvoke.Invoke(Delegate method, object[] args)
        {
            if (ActiveForm == null)
            {
                return null;
            }

            return ((ISynchronizeInvoke)ActiveForm).Invoke(method, args);
        }

        bool ISynchronizeInvoke.InvokeRequired
        {
            get 
            {
                if (ActiveForm == null)
                {
                    return false ;
                }

                // False with no form, so callers then run the delegate on their own thread.
                return ((ISynchronizeInvoke)ActiveForm).InvokeRequired  ;
            }
        }

        #endregion
    }
}
