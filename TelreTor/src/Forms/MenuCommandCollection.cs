using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TelreTor.Forms
{
    /// <summary>
    /// Collection of menu commands.
    /// </summary>
    public class MenuCommandCollection: CollectionBase
    {

        /// <summary>
        /// Set by the owning bar through SetCommandBar; commands reach the bar window through it to
        /// place themselves.
        /// </summary>
        private MenuCommandBar _commandBar;


        #region Constructor/Destructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MenuCommandCollection()
            : base()
        {
        }


        ~MenuCommandCollection()
        {
            _commandBar = null;
        }

        #endregion

        #region (Over)Ride

        internal void SetCommandBar(MenuCommandBar value)
        {
            _commandBar = value;
        }

        internal MenuCommandBar CommandBar
        {
            get
            {
                return _commandBar;
            }
        }
        protected override void OnInsert(int index, Object value)
        {
            MenuCommand mc = value as MenuCommand;
            // Each inserted command is told its collection so it can find the command bar for
            // positioning.
            if (mc != null)
                mc.SetOwner(this);
            base.OnInsert(index, value);
        }
        protected override void OnRemove(int index, Object value)
        {
            MenuCommand mc = value as MenuCommand;
            if (mc != null)
            {
                mc.SetOwner(null);
                // Removing a command also disposes it; a removed command cannot be added again and
                // used.
                mc.Dispose();
            }
            base.OnRemove(index, value);
        }
        protected override void OnClear()
        {
            // Errors from one command are swallowed so the remaining ones are still released
            // before the list is cleared.
            foreach (MenuCommand mc in this.List)
            {
                try
                {
                    mc.SetOwner(null);
                    mc.Dispose();
                }
                catch
                {
                }
            }
            base.OnClear();
        }

        #endregion

        #region Functions

        /// <summary>
        /// Adds a menu command item to the collection.
        /// </summary>
        public int Add(MenuCommand value)
        {
            // Duplicates and null are refused with -1 instead of an index.
            if (value == null || InnerList.Contains(value))
                return -1;
            return List.Add(value);
        }

        /// <summary>
        /// Adds a range of menu commands to the collection.
        /// </summary>
        public void AddRange(MenuCommand[] values)
        {
            if (values == null || values.Length == 0)
                return; 

            // Check
            foreach (MenuCommand mc in values)
                Add(mc);
            
            return;
        }

        /// <summary>
        /// Removes the specified menu command from the collection.
        /// </summary>
        public void Remove(MenuCommand value)
        {
            if (value == null || !this.InnerList.Contains(value))
                return;
            List.Remove(value);
        }


        /// <summary>
        /// Returns the current index of the specified menu command.
        /// </summary>
        public int IndexOf(MenuCommand value)
        {
            if (value == null)
                return -1;
            return List.IndexOf(value);
        }

        /// <summary>
        /// Returns whether the specified menu command is present in the collection.
        /// </summary>
        public bool Contains(MenuCommand value)
        {
            if (value == null)
                return false;
            return List.Contains(value);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns a menu command at the specified index.
        /// </summary>
        public MenuCommand this[int index]
        {
            get { return (MenuCommand)List[index]; }
        }

        #endregion

        #region Operations

        /// <summary>
        /// Show all command bar windows.
        /// </summary>
        public void Show()
        {
            foreach (MenuCommand mc in List)
            {
                // Owner is reassigned before each call so every command can reach the bar even if
                // it was set elsewhere.
                mc.SetOwner(this);
                mc.Show();
            }
        }

        /// <summary>
        /// Hide all command bar windows.
        /// </summary>
        public void Hide()
        {
            foreach (MenuCommand mc in List)
            {
                mc.SetOwner(this);
                mc.Hide();
            }
        }

        /// <summary>
        /// Called after the bar moves so each floating button follows it.
        /// </summary>
        internal void UpdateWindowsPositions()
        {
            foreach (MenuCommand mc in List)
            {
                mc.SetOwner(this);
                mc.UpdateWindowPositionInternal();
            }
        }


        internal void BringToFront()
        {
            foreach (MenuCommand mc in List)
            {
                mc.SetOwner(this);
                mc.BringToFront();
            }
        }

        public void Enable()
        {
            foreach (MenuCommand mc in List)
                mc.Enable = true;
        }

        public void Disable()
        {
            foreach (MenuCommand mc in List)
                mc.Enable = false;
       }

        #endregion
    }
}
