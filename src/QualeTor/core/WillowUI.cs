/*
 * Adds a top-level "&Willow" menu whose one child, "&To Willow" on Ctrl+W, switches Fiddler's main
 * tab view to the tab named Willow. InitMenu builds both items through GetToolBarItem, which
 * returns a blank MenuItem for any other name.
 */
using System;

using System.Windows.Forms;

namespace QualeTor
{
	class WillowUI
	{
		internal static void InitMenu(Menu.MenuItemCollection menuItems)
		{
			MenuItem mainItem = GetToolBarItem("Main");
			mainItem.MenuItems.Add(GetToolBarItem("Willow"));
			menuItems.Add(mainItem);
		}
        internal static MenuItem GetToolBarItem(string name)
        {
			MenuItem myMenuItem = new MenuItem();

            switch (name)
            {
                case "Main":
                    myMenuItem.Text = "&Willow";
                    break;
                case "Willow":
                    myMenuItem.Shortcut = Shortcut.CtrlW;
                    myMenuItem.Text = "&To Willow";
                    // Only this item gets a click handler; the top-level item just opens its
                    // submenu.
                    myMenuItem.Click += new EventHandler(mi_Click);
                    break;
            }
			return myMenuItem;
        }

        private static void mi_Click(object sender, EventArgs e)
        {
            Fiddler.FiddlerApplication.UI.tabsViews.SelectTab("Willow");
        }

		public static void AlertUser(string sTitle, string sMessage, System.Windows.Forms.ToolTipIcon type)
		{
		}
	
    }
}
