using System;

namespace SysLib.Controls
{
    public class SelectedTabBarButtonChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the button passed at construction; it may be null, since the constructor does no
        /// check.
        /// </summary>
        TabBarButton _selectedTab;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedTabBarButtonChangedEventArgs"/> class.
        /// </summary>
        /// <param name="tab"></param>
        public SelectedTabBarButtonChangedEventArgs(TabBarButton tab)
        {
            _selectedTab = tab;
        }
        /// <summary>
        /// destructor
        /// </summary>
        ~SelectedTabBarButtonChangedEventArgs()
        {
            // Only clears this object's own field when the finalizer runs; it does nothing to the
            // button itself.
            _selectedTab = null;
        }
        public TabBarButton SelectedTab
        {
            get
            {
                return _selectedTab;
            }
        }
    }
}
