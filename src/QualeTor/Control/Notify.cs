/*
 * Builds a tray icon with a context menu that restores the host window, opens configuration or
 * hides the icon, and shows balloon messages through that icon. InitNotifyIcon must run before
 * HideNotifyIcon, which reads the icon directly, while AlertUser silently skips when no icon
 * exists. The menu items are static fields, and InitNotifyIcon attaches click handlers to them
 * each time it runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QualeTor
{
    class Notify
    {
        private static NotifyIcon m_notifyIcon = null;
        private static ContextMenuStrip mnuNotify = new ContextMenuStrip();
        private static ToolStripMenuItem miNotifyRestore = new ToolStripMenuItem();
        private static ToolStripMenuItem miNotifyConfig = new ToolStripMenuItem();
        private static ToolStripSeparator toolStripMenuItem1 = new ToolStripSeparator();
        private static ToolStripMenuItem miNotifyClose = new ToolStripMenuItem();

        public static void InitNotifyIcon()
        {
            m_notifyIcon = new NotifyIcon();
            // The icon comes from a named resource; if that resource is not an Icon, the as-cast
            // yields null.
            m_notifyIcon.Icon = Config.GetResourceByName("Tree") as Icon;
            m_notifyIcon.Text = "Willow";
            m_notifyIcon.Visible = true;
            m_notifyIcon.ContextMenuStrip = mnuNotify;
            m_notifyIcon.MouseClick += new MouseEventHandler(m_notifyIcon_MouseClick);

            mnuNotify.Items.AddRange(new ToolStripItem[] { miNotifyRestore, miNotifyConfig, toolStripMenuItem1, miNotifyClose });
            mnuNotify.Name = "mnuNotify";

            #region miNotifyRestore

            miNotifyRestore.Name = "miNotifyRestore";
            miNotifyRestore.Text = "&Restore Willow";
            miNotifyRestore.Click += new EventHandler(miNotifyRestore_Click);

            #endregion

            #region miNotifyConfig

            miNotifyConfig.Name = "miNotifyConfig";
            miNotifyConfig.Text = "&Config...";
            miNotifyConfig.Click += new EventHandler(miNotifyConfig_Click);

            #endregion

            #region toolStripMenuItem1

            toolStripMenuItem1.Name = "toolStripMenuItem1";

            #endregion

            #region miNotifyClose

            miNotifyClose.Name = "miNotifyClose";
            miNotifyClose.Text = "&Close";
            miNotifyClose.Click += new EventHandler(miNotifyClose_Click);

            #endregion
        }

        public static void HideNotifyIcon()
        {
            m_notifyIcon.Visible = false;
        }

        private static void miNotifyConfig_Click(object sender, EventArgs e)
        {
            WillowAction.ShowConfig();
        }

        private static void miNotifyRestore_Click(object sender, EventArgs e)
        {
            // The window is shown, restored if minimized, and then activated so it comes to the
            // front. After that, the tab named "Willow" is selected.
            Form ui = Fiddler.FiddlerApplication.UI;
            ui.Show();
            if (ui.WindowState == FormWindowState.Minimized)
                ui.WindowState = FormWindowState.Normal;
            ui.Activate();
            Fiddler.FiddlerApplication.UI.tabsViews.SelectTab("Willow");
        }

        private static void miNotifyClose_Click(object sender, EventArgs e)
        {
            // Close only hides the tray icon; the program keeps running.
            HideNotifyIcon();
        }

        private static void m_notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
        }

        public static void AlertUser(string sTitle, string sMessage)
        {
            // Uses a 1000 millisecond timeout and the info icon.
            AlertUser(1000, sTitle, sMessage, ToolTipIcon.Info);
        }

        public static void AlertUser(int time, string sTitle, string sMessage, ToolTipIcon icon)
        {
            // Before InitNotifyIcon has run, the call is ignored.
            if (m_notifyIcon != null)
            {
                m_notifyIcon.ShowBalloonTip(time, sTitle, sMessage, icon);
            }
        }
    }
}
