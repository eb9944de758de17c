/*
 * A Fiddler extension that, once loaded, adds a "Willow" tab holding a ProjectGrid, extra items in
 * the main, Rules and session context menus, and a ServerIP column in the session list. It passes
 * request and response tampering on to SessionControl. OnLoad builds all of this and must run
 * before RefreshIcon, which reads m_Page. The context-menu handlers act on the sessions selected
 * at click time and report progress in the status bar, calling Application.DoEvents so the text
 * repaints during long loops. OnBeforeUnload hides the notify icon, saves the grid's data and lets
 * SessionControl finish its own unload work.
 */
using System;
using System.Drawing;
using System.IO;
using Fiddler;
using System.Windows.Forms;
using System.Diagnostics;


namespace QualeTor
{
    /// <summary>
    /// Willow to you
    /// </summary>
    /// 
    public class Willow : IAutoTamper, Fiddler.IFiddlerExtension
    {
        /// <summary>
        /// The grid shown inside the tab; it is also the owner of the save-folder dialog and is
        /// asked to save its data on unload.
        /// </summary>
        private ProjectGrid m_PG;
        private TabPage m_Page;
        /// <summary>
        /// Positions in Fiddler's shared tab image list, each captured as Count - 1 right after its
        /// Add so it points at the icon just added; RefreshIcon switches the tab between the two.
        /// </summary>
        private int m_IconDisabledIndex;
        private int m_IconEnabledIndex;

        /// <summary>
        /// 毋删除我!
        /// </summary>
        public Willow()
        {
            // Only logs, so constructing the extension has no other side effects.
            FiddlerApplication.Log.LogString("Willow is Running... ");
        }

        /// <summary>
        /// 初始化界面与菜单等配置
        /// </summary>
        public void OnLoad()
        {
            m_Page = new TabPage("Willow");
            m_Page.Name = "Willow";
            // Each index must be read straight after its own Add; moving or inserting another Add
            // between them would make the stored index point at a different image.
            FiddlerApplication.UI.tabsViews.ImageList.Images.Add("Willow", Config.GetResourceByName("Tree") as Icon);
            m_IconEnabledIndex = FiddlerApplication.UI.tabsViews.ImageList.Images.Count - 1;
            FiddlerApplication.UI.tabsViews.ImageList.Images.Add("Willow_Enabled", Config.GetResourceByName("Tree_Disabled") as Icon);
            m_IconDisabledIndex = FiddlerApplication.UI.tabsViews.ImageList.Images.Count - 1;
            // The tab starts on the disabled index and keeps it until RefreshIcon is called.
            m_Page.ImageIndex = m_IconDisabledIndex;

            m_PG = new ProjectGrid();
            // Gives the grid a reference back to this extension instance.
            m_PG.MyWillow = this;
            m_Page.Controls.Add(m_PG);
            m_PG.Dock = DockStyle.Fill;

            FiddlerApplication.UI.tabsViews.TabPages.Add(m_Page);

            WillowUI.InitMenu(FiddlerApplication.UI.mnuMain.MenuItems);
            InitColumn();

            // Rules-menu toggle; its checked state is copied into SessionControl.IsAutoFormat on
            // every click.
            MenuItem oMI = new MenuItem("Formatter");
            oMI.Click += new EventHandler(oMI_Click);
            FiddlerApplication.UI.mnuRules.MenuItems.Add(oMI);

            // Every item is inserted at index 0, so later inserts push earlier ones down and the
            // menu top ends up as: Open this file, Save Selected Sessions..., Resume Selected
            // Sessions, Formatter, then the separator.
            FiddlerApplication.UI.mnuSessionContext.MenuItems.Add(0, new MenuItem("-"));
            //右键菜单
            MenuItem oMI2 = new MenuItem("Formatter", null, Shortcut.CtrlK);
            oMI2.Click += new EventHandler(oMI2_Click);
            FiddlerApplication.UI.mnuSessionContext.MenuItems.Add(0, oMI2);

            MenuItem oMI3 = new MenuItem("Resume Selected Sessions");
            oMI3.Click += new EventHandler(item_resume_Click);
            FiddlerApplication.UI.mnuSessionContext.MenuItems.Add(0, oMI3);

            MenuItem oMISS = new MenuItem("Save Selected Sessions...");
            oMISS.Click += new EventHandler(saveMenu_Click);
            FiddlerApplication.UI.mnuSessionContext.MenuItems.Add(0, oMISS);

            MenuItem oMISO = new MenuItem("&Open this file", null, Shortcut.CtrlO);
            oMISO.Click += new EventHandler(Open_Click);
            FiddlerApplication.UI.mnuSessionContext.MenuItems.Add(0, oMISO);

            // Runs last, after the UI is in place, so a failed updater swap cannot stop the tab
            // and menus from being added.
            checkUpdaterBak();
        }

        private void checkUpdaterBak()
        {
            // If a pending WillowAutoUpdater.exebak exists, File.Replace puts it in place of
            // WillowAutoUpdater.exe and keeps the replaced exe as WillowAutoUpdater.exe_;
            // File.Replace moves the source, so after a successful swap the .exebak no longer
            // exists.
            string oldFileName = Path.Combine(Application.StartupPath, "Scripts", "Willow", "WillowAutoUpdater.exebak");
            if (!File.Exists(oldFileName))
            {
                return;
            }
            try
            {
                // File.Replace throws if the destination exe does not exist or a file is locked;
                // the empty catch swallows that so loading goes on.
                System.IO.File.Replace(oldFileName, Path.Combine(Application.StartupPath, "Scripts", "Willow", "WillowAutoUpdater.exe"), Path.Combine(Application.StartupPath, "Scripts", "Willow", "WillowAutoUpdater.exe_"));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Resumes every currently selected session and skips null entries in the selection array.
        /// </summary>
        void item_resume_Click(object sender, EventArgs e)
        {
            foreach (Session oS in FiddlerApplication.UI.GetSelectedSessions())
            {
                if (oS == null)
                    continue;

                oS.ThreadResume();
            }
        }

        void oMI_Click(object sender, EventArgs e)
        {
            (sender as MenuItem).Checked = !(sender as MenuItem).Checked;
            SessionControl.IsAutoFormat = (sender as MenuItem).Checked;
        }

        /// <summary>
        /// Formats each selected session whose response state matches "200" through
        /// SessionControl.MakeSessionPretty. A failure, whether a false result or an exception,
        /// leaves a message and moves on to the next session. The closing summary with elapsed
        /// milliseconds appears only if at least one session succeeded; otherwise the last message
        /// written stays visible.
        /// </summary>
        void oMI2_Click(object sender, EventArgs e)
        {
            bool hasDone = false;
            Session[] list = FiddlerApplication.UI.GetSelectedSessions();
            Stopwatch sw = Stopwatch.StartNew();
            foreach (var session in list)
            {
                if (SessionControl.IsTheStateResponse(session, "200"))
                {
                    try
                    {
                        FiddlerApplication.UI.sbpInfo.Text = string.Format("Formating in Session #{0}", session.id);
                        // Pumps messages so the status text repaints before a possibly long format
                        // call blocks the UI thread.
                        Application.DoEvents();
                        if (SessionControl.MakeSessionPretty(session))
                        {
                            hasDone = true;
                        }
                        else
                        {
                            FiddlerApplication.UI.sbpInfo.Text = string.Format("Failure Formating in Session #{0}", session.id);
                        }
                    }
                    catch (Exception ex)
                    {
                        FiddlerApplication.UI.sbpInfo.Text = string.Format("Failure Formating Javascript: {0}", ex.Message);
                        Application.DoEvents();
                    }
                }
            }
            sw.Stop();
            if (hasDone)
            {
                FiddlerApplication.UI.sbpInfo.Text = string.Format("This is ready to go on a date! {0}ms.", sw.ElapsedMilliseconds);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Opens the file each selected session was replied with, taken from its x-repliedwithfile
        /// flag. Sessions without the flag get a failure message and are skipped, and an empty or
        /// missing path is skipped silently. The path is handed to Process.Start; any exception
        /// from it is shown in the status bar and the loop goes on.
        /// </summary>
        void Open_Click(object sender, EventArgs e)
        {
            Session[] sessions = FiddlerApplication.UI.GetSelectedSessions();
            foreach (Session s in sessions)
            {
                try
                {
                    string filePath;
                    if (s["x-repliedwithfile"] != null)
                        filePath = s["x-repliedwithfile"].ToString();
                    else
                    {
                        FiddlerApplication.UI.sbpInfo.Text = string.Format("Open Session Fail: #{0}", s.id);
                        continue;
                    }
                    if (filePath != string.Empty && File.Exists(filePath))
                    {
                        FiddlerApplication.UI.sbpInfo.Text = string.Format("Open File: {0}", filePath);
                        System.Diagnostics.ProcessStartInfo info = new ProcessStartInfo(filePath);
                        System.Diagnostics.Process.Start(info);
                    }
                }
                catch (Exception ex)
                {
                    FiddlerApplication.UI.sbpInfo.Text = string.Format("Open File Fail: {0}", ex.Message);
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Shows the disabled icon when Willow is switched off or WillowData holds no rules, hosts
        /// or extension rules, and the enabled icon otherwise. ImageIndex is only assigned when it
        /// differs from the wanted value.
        /// </summary>
        public void RefreshIcon()
        {
            if (!SessionControl.IsEnabledWillow || WillowData.IsEmptyChecked())
            {
                if (m_Page.ImageIndex != m_IconDisabledIndex)
                {
                    m_Page.ImageIndex = m_IconDisabledIndex;
                }
            }
            else
            {
                if (m_Page.ImageIndex != m_IconEnabledIndex)
                {
                    m_Page.ImageIndex = m_IconEnabledIndex;
                }
            }
        }


        void saveMenu_Click(object sender, EventArgs e)
        {
            // Returns at once when nothing is selected; the selection is read again after the
            // dialog closes, so changes made while it was open are used.
            if (FiddlerApplication.UI.GetSelectedSessions().Length == 0)
                return;

            FolderBrowserDialog fileDialog = new FolderBrowserDialog();
            fileDialog.ShowNewFolderButton = true;
            if (DialogResult.OK == fileDialog.ShowDialog(m_PG))
            {
                bool hasDone = false;
                var list = FiddlerApplication.UI.GetSelectedSessions();
                TempProject.AddProject();
                Stopwatch sw = Stopwatch.StartNew();
                foreach (var session in list)
                {
                    // Only sessions whose response state matches "200" are saved; each one's
                    // exception is reported and the loop continues.
                    if (SessionControl.IsTheStateResponse(session, "200"))
                    {
                        try
                        {
                            FiddlerApplication.UI.sbpInfo.Text = string.Format("Save Session #{0}", session.id);
                            Application.DoEvents();
                            // Each session is written into the folder picked in the dialog.
                            SessionControl.SaveSession(session, fileDialog.SelectedPath);
                            hasDone = true;
                        }
                        catch (Exception ex)
                        {
                            FiddlerApplication.UI.sbpInfo.Text = string.Format("Save Session: {0}", ex.Message);
                            Application.DoEvents();
                        }
                    }
                }
                sw.Stop();
                if (hasDone)
                {
                    FiddlerApplication.UI.sbpInfo.Text = string.Format("Save All Selected Session! {0}ms.", sw.ElapsedMilliseconds);
                }
            }
            // The dialog is disposed whether the user confirmed or cancelled.
            fileDialog.Dispose();
        }

        /// <summary>
        /// Adds a ServerIP column of width 94, bound to the x-hostIP session flag. It is added only
        /// when no column with that label exists, so loading twice does not duplicate it. It is
        /// placed right after Host when both headers are found.
        /// </summary>
        private void InitColumn()
        {
            var column = GetColumnByLabel("ServerIP");

            if (column == null)
            {
                FiddlerApplication.UI.lvSessions.AddBoundColumn("ServerIP", 94, "x-hostIP");
                column = GetColumnByLabel("ServerIP");
                var hostColumn = GetColumnByLabel("Host");
                if (column != null && hostColumn != null)
                    column.DisplayIndex = hostColumn.DisplayIndex + 1;
            }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive header text; returns null when no header matches.
        /// </summary>
        private ColumnHeader GetColumnByLabel(string label)
        {
            var cols = FiddlerApplication.UI.lvSessions.Columns;

            foreach (ColumnHeader header in cols)
            {
                if (header.Text == label)
                {
                    return header;
                }
            }
            return null;
        }

        /// <summary>
        /// 卸载前动作
        /// </summary>
        public void OnBeforeUnload()
        {
            // Exceptions are passed to YUExceptionHandler instead of propagating out of the unload
            // callback.
            try
            {
                Notify.HideNotifyIcon();
                if (m_PG != null)
                    m_PG.SaveData();

                SessionControl.OnBeforeUnload();
            }
            catch (Exception ex)
            {
                YUExceptionHandler.HandlerErr(ex);
            }
        }

        #region AutoTamperResponseBefore

        /// <summary>
        /// Request tampering is handled entirely by SessionControl; this extension only forwards
        /// the session.
        /// </summary>
        public void AutoTamperRequestBefore(Session oSession)
        {
            SessionControl.AutoTamperRequestBefore(oSession);
        }

        public void AutoTamperRequestAfter(Session oSession)
        {
        }

        public void AutoTamperResponseBefore(Session oSession)
        {
            SessionControl.AutoTamperResponseBefore(oSession);
        }

        public void AutoTamperResponseAfter(Session oSession)
        {
        }

        #endregion AutoTamperResponseBefore


        public void OnBeforeReturningError(Fiddler.Session oSession)
        {

        }
    }

}
