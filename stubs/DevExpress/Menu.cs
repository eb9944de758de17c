// Stand-in for DevExpress written for Willow on plain WinForms: only the members Willow calls.
// The grid's pop-up menu, shown as a ContextMenuStrip on the grid control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem()
        {
            Enabled = true;
        }

        public string Caption { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get; set; }
        public bool BeginGroup { get; set; }
    }
}

namespace DevExpress.XtraGrid.Menu
{
    public class GridViewMenu
    {
        private static ContextMenuStrip s_LastStrip;
        private readonly GridView m_View;
        private readonly List<DXMenuItem> m_Items = new List<DXMenuItem>();
        private GridHitInfo m_HitInfo;

        public GridViewMenu(GridView view)
        {
            m_View = view;
        }

        public List<DXMenuItem> Items => m_Items;

        public void Init(GridHitInfo hitInfo)
        {
            m_HitInfo = hitInfo;
            CreateItems();
        }

        /// <summary>Shows the items at a point in grid control coordinates.</summary>
        public void Show(Point point)
        {
            Control owner = m_View == null ? null : m_View.GridControl;
            if (owner == null)
                return;
            // the previous strip is released here, never while one of its clicks is still running
            s_LastStrip?.Dispose();
            ContextMenuStrip strip = new ContextMenuStrip();
            s_LastStrip = strip;
            foreach (DXMenuItem item in m_Items)
            {
                if (item.BeginGroup && strip.Items.Count > 0)
                    strip.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem mi = new ToolStripMenuItem(item.Caption, item.Image);
                mi.Enabled = item.Enabled;
                DXMenuItem source = item;
                // Each click reaches only this menu's OnMenuItemClick, with the DXMenuItem as
                // sender; in this stub the item raises no Click event of its own, unlike
                // DevExpress's DXMenuItem, which has one.
                mi.Click += delegate (object s, EventArgs e) { OnMenuItemClick(source, e); };
                strip.Items.Add(mi);
            }
            strip.Show(owner, point);
        }

        protected virtual void CreateItems()
        {
        }

        protected virtual void OnMenuItemClick(object sender, EventArgs e)
        {
        }

        protected DXMenuItem CreateMenuItem(string caption, Image image, object tag, bool enabled)
        {
            return CreateMenuItem(caption, image, tag, enabled, false);
        }

        protected DXMenuItem CreateMenuItem(string caption, Image image, object tag, bool enabled, bool beginGroup)
        {
            DXMenuItem item = new DXMenuItem();
            item.Caption = caption;
            item.Image = image;
            item.Tag = tag;
            item.Enabled = enabled;
            item.BeginGroup = beginGroup;
            return item;
        }
    }
}
