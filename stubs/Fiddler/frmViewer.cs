// Plain stand-in for Fiddler, written for Willow; it is not Fiddler's code.
// The host window: the members Willow calls (tabs, menus, session list, status bar) and nothing more.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Fiddler
{
    // The session list: details view, one row per session; a bound column shows a session flag.
    public class SessionListView : ListView
    {
        public SessionListView()
        {
            View = View.Details;
            FullRowSelect = true;
            HideSelection = false;
            AllowColumnReorder = true;
            string[] titles = { "#", "Result", "Protocol", "Host", "URL", "Body", "Content-Type" };
            int[] widths = { 40, 52, 60, 120, 200, 56, 140 };
            for (int i = 0; i < titles.Length; i++)
            {
                Columns.Add(titles[i], widths[i]);
            }
        }

        public bool AddBoundColumn(string sColumnTitle, int iWidth, string sSessionFlagName)
        {
            Columns.Add(sColumnTitle, iWidth).Tag = sSessionFlagName;
            foreach (ListViewItem item in Items)
            {
                FillItem(item);
            }
            return true;
        }

        internal void FillItem(ListViewItem item)
        {
            Session s = (Session)item.Tag;
            bool tunnel = s.HTTPMethodIs("CONNECT");
            string[] texts =
            {
                s.id.ToString(), s.IsPaused ? "Paused" : s.bHasResponse ? s.responseCode.ToString() : "-", "HTTP",
                tunnel ? "Tunnel to" : s.host, tunnel ? s.host : s.PathAndQuery,
                s.bHasResponse ? (s.responseBodyBytes ?? new byte[0]).Length.ToString() : "-", s.oResponse["Content-Type"]
            };
            for (int i = 0; i < Columns.Count; i++)
            {
                string flag = Columns[i].Tag as string;
                string text = flag != null ? s[flag] ?? string.Empty : i < texts.Length ? texts[i] : string.Empty;
                if (i >= item.SubItems.Count)
                {
                    item.SubItems.Add(text);
                }
                else if (item.SubItems[i].Text != text)
                {
                    item.SubItems[i].Text = text;
                }
            }
            item.BackColor = s.IsPaused ? Color.FromArgb(255, 176, 176) : ParseColor(s["ui-backcolor"], BackColor);
            item.ForeColor = ParseColor(s["ui-color"], ForeColor);
        }

        // A colour name or #rrggbb.
        private static Color ParseColor(string value, Color fallback)
        {
            try
            {
                Color c = ColorTranslator.FromHtml((value ?? string.Empty).Trim());
                return c.IsEmpty ? fallback : c;
            }
            catch (Exception)
            {
                return fallback;
            }
        }
    }

    public class frmViewer : Form
    {
        private readonly List<Session> m_listed = new List<Session>();
        private Session[] m_selected = new Session[0];
        private readonly SplitContainer splitViews;
        private readonly StatusBarPanel sbpCapture;

        public TabControl tabsViews;
        public MainMenu mnuMain;
        public MenuItem mnuRules;
        public ContextMenu mnuSessionContext;
        public SessionListView lvSessions;
        public StatusBarPanel sbpInfo;

        public frmViewer()
        {
            Text = "Fiddler (Willow host)";
            Size = new Size(1200, 760);

            mnuRules = new MenuItem("&Rules");
            mnuMain = new MainMenu(new[] { new MenuItem("&File", new[] { new MenuItem("E&xit", (o, e) => Close()) }), mnuRules });
            Menu = mnuMain;

            mnuSessionContext = new ContextMenu();
            lvSessions = new SessionListView { Dock = DockStyle.Fill, ContextMenu = mnuSessionContext };
            lvSessions.ItemDrag += lvSessions_ItemDrag;
            lvSessions.SelectedIndexChanged += (o, e) => m_selected = SelectedFromList();

            tabsViews = new TabControl { Dock = DockStyle.Fill };
            tabsViews.ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };

            splitViews = new SplitContainer { Dock = DockStyle.Fill };
            splitViews.Panel1.Controls.Add(lvSessions);
            splitViews.Panel2.Controls.Add(tabsViews);

            sbpCapture = new StatusBarPanel { AutoSize = StatusBarPanelAutoSize.Contents, Text = "Not listening" };
            sbpInfo = new StatusBarPanel { AutoSize = StatusBarPanelAutoSize.Spring };
            StatusBar sbStatus = new StatusBar { ShowPanels = true, Dock = DockStyle.Bottom };
            sbStatus.Panels.AddRange(new[] { sbpCapture, sbpInfo });

            Controls.Add(splitViews);
            Controls.Add(sbStatus);
        }

        public Session[] GetSelectedSessions()
        {
            return InvokeRequired ? m_selected : SelectedFromList();
        }

        // Every session still listed, oldest first (any thread).
        public Session[] GetAllSessions()
        {
            lock (m_listed)
            {
                return m_listed.ToArray();
            }
        }

        private Session[] SelectedFromList()
        {
            List<Session> list = new List<Session>();
            foreach (ListViewItem item in lvSessions.SelectedItems)
            {
                list.Add((Session)item.Tag);
            }
            return list.ToArray();
        }

        private void lvSessions_ItemDrag(object sender, ItemDragEventArgs e)
        {
            Session[] sessions = SelectedFromList();
            if (sessions.Length > 0)
            {
                lvSessions.DoDragDrop(new DataObject("Fiddler.Session[]", sessions), DragDropEffects.Copy);
            }
        }

        internal void SetListenText(string text)
        {
            Post(() => sbpCapture.Text = text);
        }

        internal void AddSession(Session s)
        {
            lock (m_listed)
            {
                m_listed.Add(s);
            }
            Post(() =>
            {
                ListViewItem item = new ListViewItem { Tag = s };
                s.ViewItem = item;
                lvSessions.FillItem(item);
                lvSessions.Items.Add(item);
            });
        }

        // Refreshes the session's row, or removes it when the session has the ui-hide flag.
        internal void UpdateSession(Session s)
        {
            bool hide = s["ui-hide"] != null;
            if (hide)
            {
                lock (m_listed)
                {
                    m_listed.Remove(s);
                }
            }
            Post(() =>
            {
                ListViewItem item = s.ViewItem as ListViewItem;
                if (item != null && item.ListView != null && hide)
                {
                    item.Remove();
                    m_selected = SelectedFromList();
                }
                else if (item != null && item.ListView != null)
                {
                    lvSessions.FillItem(item);
                }
            });
        }

        // Runs a UI change on the UI thread without waiting for it (at once while there is no window yet).
        private void Post(Action a)
        {
            try
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(a);
                }
                else if (!IsDisposed)
                {
                    lock (m_listed)
                    {
                        a();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            splitViews.SplitterDistance = splitViews.Width / 2;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel)
            {
                FiddlerApplication.UnloadExtensions();
                FiddlerApplication.Shutdown();
            }
        }
    }
}
