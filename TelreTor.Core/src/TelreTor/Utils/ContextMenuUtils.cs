/*
 * Helpers that create a named, tagged menu item or separator and attach it to a context menu's top
 * level or to an existing item's drop-down. Each returns the new element, or null when the host is
 * null or adding it throws.
 */
using System;
using System.Windows.Forms;

namespace TelreTor.Utils
{
    public class ContextMenuUtils
    {
        public static ToolStripMenuItem AddMenu(ContextMenuStrip contextMenu, string name, string text, object tag, EventHandler onClick)
        {
            ToolStripMenuItem menu = null;
            if (contextMenu == null)
            {
                return menu;
            }

            menu = new ToolStripMenuItem();
            menu.Name = name;
            menu.Text = text;
            menu.Tag = tag;
            // A null handler is allowed and leaves the item with no click action; the Tag is
            // stored as given.
            if (onClick != null)
            {
                menu.Click += onClick;
            }
            try
            {
                contextMenu.Items.Add(menu);
            }
            catch
            {
                // Any exception from Add is swallowed, so callers learn of the failure only
                // through the null return.
                menu = null;
            }
            return menu;
        }

        /// <summary>
        /// Same steps as the overload above, but the item goes into hostMenu.DropDownItems, which
        /// nests it as a submenu.
        /// </summary>
        public static ToolStripMenuItem AddMenu(ToolStripMenuItem hostMenu, string name, string text, object tag, EventHandler onClick)
        {
            ToolStripMenuItem menu = null;
            if (hostMenu == null)
            {
                return menu;
            }

            menu = new ToolStripMenuItem();
            menu.Name = name;
            menu.Text = text;
            menu.Tag = tag;
            if (onClick != null)
            {
                menu.Click += onClick;
            }
            try
            {
                hostMenu.DropDownItems.Add(menu);
            }
            catch
            {
                menu = null;
            }
            return menu;
        }

        public static ToolStripSeparator AddSeperator(ContextMenuStrip contextMenu, string name)
        {
            ToolStripSeparator seperator = null;
            if (contextMenu == null)
            {
                return seperator;
            }

            seperator = new ToolStripSeparator();
            seperator.Name = name;
            seperator.Text = "-";

            try
            {
                contextMenu.Items.Add(seperator);
            }
            catch
            {
                seperator = null;
            }

            return seperator;
        }
    }
}
