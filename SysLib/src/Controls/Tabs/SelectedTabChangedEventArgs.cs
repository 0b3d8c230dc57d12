using System;

namespace SysLib.Controls.Tabs
{
    public class SelectedTabChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the button passed at construction; it may be null, since the constructor does no
        /// check.
        /// </summary>
        TabStripButton _selectedTab;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedTabChangedEventArgs"/> class.
        /// </summary>
        /// <param name="tab"></param>
        public SelectedTabChangedEventArgs(TabStripButton tab)
        {
            _selectedTab = tab;
        }
        /// <summary>
        /// destructor
        /// </summary>
        ~SelectedTabChangedEventArgs()
        {
            // Only clears this object's own field when the finalizer runs; it does nothing to the
            // button itself.
            _selectedTab = null;
        }
        public TabStripButton SelectedTab
        {
            get
            {
                return _selectedTab;
            }
        }
    }
}
