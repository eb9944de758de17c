// Stand-in for DevExpress written for Willow on plain WinForms: only the members Willow calls.
// The views: rows of a sorted DataView, focus and selection, master-detail expansion, custom draw.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : ISupportInitialize
    {
        public string Name { get; set; }
        public GridControl GridControl { get; set; }

        public abstract void RefreshData();
        public abstract void PostEditor();
        public abstract void UpdateCurrentRow();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        internal RowCellCustomDrawEventArgs(Graphics g, GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, GridColumn column, object cellValue, int rowHandle)
        {
            Graphics = g;
            Cache = cache;
            Bounds = bounds;
            Appearance = appearance;
            Column = column;
            CellValue = cellValue;
            RowHandle = rowHandle;
        }

        public Graphics Graphics { get; }
        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public int RowHandle { get; }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus }

    public enum DetailExpandButtonMode { Default, CheckDefaultDetail }

    // Options: values only.

    public class GridOptionsBehavior
    {
        public bool KeepFocusedRowOnUpdate { get; set; }
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; }
        public bool AllowFilter { get; set; }
        public bool AllowGroup { get; set; }
        public bool AllowQuickHideColumns { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
        public bool EnableGroupPanelMenu { get; set; }
        public bool ShowGroupSortSummaryItems { get; set; }
    }

    public class GridOptionsNavigation
    {
        /// <summary>
        /// Never read: focus follows its DataRow, so a newly added row does not take focus, unlike
        /// DevExpress, where this setting moves focus to new rows.
        /// </summary>
        public bool AutoFocusNewRow { get; set; }
    }

    public class GridOptionsSelection
    {
        /// <summary>
        /// Never read in this stub: Ctrl and Shift presses select several rows even when this is
        /// false, unlike DevExpress, where only one row is selected unless it is true.
        /// </summary>
        public bool MultiSelect { get; set; }
    }

    public class GridOptionsView
    {
        /// <summary>
        /// This stub draws no group panel and groups no rows, whatever this holds.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
    }

    public class GridOptionsDetail
    {
        /// <summary>
        /// Never read: a top-level view with relations gets an expand button on every row, even
        /// rows whose details are empty, unlike DevExpress, where this mode can hide the button for
        /// such rows.
        /// </summary>
        public DetailExpandButtonMode SmartDetailExpandButtonMode { get; set; }
    }

    public delegate void MasterRowGetRelationNameEventHandler(object sender, MasterRowGetRelationNameEventArgs e);

    public class MasterRowGetRelationNameEventArgs : EventArgs
    {
        internal MasterRowGetRelationNameEventArgs(string relationName)
        {
            RelationName = relationName;
        }

        public string RelationName { get; set; }
    }

    public class GridView : BaseView
    {
        private const int ButtonWidth = 16;


        // data, focus and selection (rows are followed as DataRows, handles are DataView indexes)
        private DataView m_Data;
        private DataRow m_FocusRow;
        private int m_FocusHandle;
        private DataRow m_Anchor;
        private HashSet<DataRow> m_Selected = new HashSet<DataRow>();

        // master-detail
        private GridView m_Parent;
        private int m_Level;
        private DataRow m_MasterRow;
        private int m_RelationIndex;
        private readonly Dictionary<DataRow, GridView> m_Details = new Dictionary<DataRow, GridView>();
        private readonly Dictionary<DataRow, int> m_LastRelation = new Dictionary<DataRow, int>();

        // layout in grid control coordinates, set by the last GridControl.UpdateLayout
        private bool m_Laid;
        private Rectangle m_Viewport;
        private Rectangle m_Header;
        private Rectangle m_Area;
        private int m_Button;
        private GridColumn[] m_Cols = new GridColumn[0];
        private int[] m_ColX = new int[0];
        private int[] m_ColW = new int[0];
        private readonly List<Rectangle> m_Rows = new List<Rectangle>();
        private readonly List<KeyValuePair<int, Rectangle>> m_DetailRects = new List<KeyValuePair<int, Rectangle>>();
        private Rectangle[] m_Tabs = new Rectangle[0];
        private string[] m_TabText = new string[0];

        public GridView()
        {
            Columns = new GridColumnCollection(this);
        }

        public GridColumnCollection Columns { get; }
        /// <summary>
        /// This view sorts by each column's SortOrder and SortIndex and never reads SortInfo,
        /// whereas in DevExpress the two stay in step.
        /// </summary>
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        /// <summary>
        /// Kept but not used for drawing: the stub paints no focus rectangle, only the selection
        /// colours.
        /// </summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public int DetailLevel => m_Level;
        public BaseView ParentView => m_Parent;

        /// <summary>The DataView whose rows this view shows.</summary>
        public object DataSource => m_Data;
        public int RowCount => m_Data == null ? 0 : m_Data.Count;

        public int FocusedRowHandle
        {
            get { return ResolveFocus(); }
            set
            {
                if (GetDataRow(value) != null)
                    SelectTo(value, false, false, MouseButtons.Left);
            }
        }

        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseMove;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event MasterRowGetRelationNameEventHandler MasterRowGetRelationDisplayCaption;

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < RowCount ? m_Data[rowHandle] : null;
        }

        public DataRow GetDataRow(int rowHandle)
        {
            DataRowView rv = GetRow(rowHandle) as DataRowView;
            return rv == null ? null : rv.Row;
        }

        public DataRow GetFocusedDataRow()
        {
            return GetDataRow(FocusedRowHandle);
        }

        /// <summary>
        /// The rowHandle argument is ignored here: the result is the master row's handle in the
        /// parent view, or InvalidRowHandle for a top-level view, whereas the DevExpress GridView
        /// returns the group row that holds rowHandle.
        /// </summary>
        public int GetParentRowHandle(int rowHandle)
        {
            return m_Parent == null ? GridControl.InvalidRowHandle : m_Parent.GetRowHandle(m_MasterRow);
        }

        internal int GetRowHandle(DataRow row)
        {
            int n = RowCount;
            for (int i = 0; i < n; i++)
            {
                if (m_Data[i].Row == row)
                    return i;
            }
            return GridControl.InvalidRowHandle;
        }

        public override void RefreshData()
        {
            ApplySort();
            Repaint();
        }

        /// <summary>The grid has no in-place text editor; check cells write to the row at once.</summary>
        public override void PostEditor()
        {
        }

        public override void UpdateCurrentRow()
        {
            DataRowView rv = GetRow(FocusedRowHandle) as DataRowView;
            if (rv != null && (rv.IsEdit || rv.IsNew))
                rv.EndEdit();
        }

        public int[] GetSelectedRows()
        {
            ResolveFocus();
            List<int> handles = new List<int>();
            HashSet<DataRow> live = new HashSet<DataRow>();
            for (int h = 0; h < RowCount; h++)
            {
                DataRow row = m_Data[h].Row;
                if (m_Selected.Contains(row))
                {
                    handles.Add(h);
                    live.Add(row);
                }
            }
            m_Selected = live;
            return handles.ToArray();
        }

        public void SelectRow(int rowHandle)
        {
            DataRow row = GetDataRow(rowHandle);
            if (row != null)
                m_Selected.Add(row);
            Repaint();
        }

        public void DeleteSelectedRows()
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (int h in GetSelectedRows())
                rows.Add(GetDataRow(h));
            foreach (DataRow row in rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    row.Delete();
            }
            Repaint();
        }

        internal void SetData(DataView data)
        {
            m_Data = data;
            m_FocusRow = null;
            m_FocusHandle = 0;
            m_Anchor = null;
            m_Selected.Clear();
            m_Details.Clear();
            m_LastRelation.Clear();
            ApplySort();
        }

        private void ApplySort()
        {
            if (m_Data == null)
                return;
            List<GridColumn> cols = new List<GridColumn>();
            foreach (GridColumn c in Columns)
            {
                if (c.SortOrder != ColumnSortOrder.None && !string.IsNullOrEmpty(c.FieldName) && m_Data.Table.Columns.Contains(c.FieldName))
                    cols.Add(c);
            }
            cols.Sort(delegate (GridColumn a, GridColumn b) { return a.SortIndex.CompareTo(b.SortIndex); });
            string sort = string.Join(", ", cols.ConvertAll(delegate (GridColumn c)
            {
                return "[" + c.FieldName + "] " + (c.SortOrder == ColumnSortOrder.Descending ? "DESC" : "ASC");
            }).ToArray());
            if (m_Data.Sort != sort)
                m_Data.Sort = sort;
        }

        /// <summary>Focus follows its DataRow; when the row goes, its last handle is kept.</summary>
        private int ResolveFocus()
        {
            int n = RowCount;
            if (n == 0)
                return GridControl.InvalidRowHandle;
            int h = m_FocusRow == null ? -1 : GetRowHandle(m_FocusRow);
            if (h < 0)
            {
                h = Math.Max(0, Math.Min(m_FocusHandle, n - 1));
                m_FocusRow = m_Data[h].Row;
                bool anyLive = false;
                foreach (DataRow r in m_Selected)
                    anyLive |= r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached;
                if (!anyLive)
                {
                    m_Selected.Clear();
                    m_Selected.Add(m_FocusRow);
                }
            }
            m_FocusHandle = h;
            return h;
        }

        internal void MoveFocus(int delta, bool extend)
        {
            int n = RowCount;
            if (n == 0)
                return;
            int h = Math.Max(0, Math.Min(n - 1, ResolveFocus() + delta));
            SelectTo(h, extend, false, MouseButtons.Left);
            GridControl?.EnsureVisible(this, h);
        }

        /// <summary>Focuses a row and updates the selection: single, Ctrl toggles, Shift a range from the anchor.</summary>
        private void SelectTo(int h, bool shift, bool ctrl, MouseButtons button)
        {
            DataRow row = GetDataRow(h);
            int anchor = m_Anchor == null ? -1 : GetRowHandle(m_Anchor);
            if (ctrl)
            {
                if (!m_Selected.Remove(row))
                    m_Selected.Add(row);
                m_Anchor = row;
            }
            else if (shift && anchor >= 0)
            {
                m_Selected.Clear();
                for (int i = Math.Min(anchor, h); i <= Math.Max(anchor, h); i++)
                    m_Selected.Add(GetDataRow(i));
            }
            else if (button == MouseButtons.Left || !m_Selected.Contains(row))
            {
                m_Selected.Clear();
                m_Selected.Add(row);
                m_Anchor = row;
            }
            m_FocusRow = row;
            m_FocusHandle = h;
            Repaint();
        }

        private void Repaint()
        {
            GridControl?.Invalidate();
        }

        public bool GetMasterRowExpanded(int rowHandle)
        {
            DataRow row = GetDataRow(rowHandle);
            return row != null && m_Details.ContainsKey(row);
        }

        public void SetMasterRowExpanded(int rowHandle, bool expand)
        {
            SetMasterRowExpandedEx(rowHandle, -1, expand);
        }

        public void ExpandMasterRow(int rowHandle, int relationIndex)
        {
            SetMasterRowExpandedEx(rowHandle, relationIndex, true);
        }

        /// <summary>Expands a master row with a relation (-1: the one it showed last, else the first).</summary>
        public void SetMasterRowExpandedEx(int rowHandle, int relationIndex, bool expand)
        {
            DataRow row = GetDataRow(rowHandle);
            if (row == null || GridControl == null)
                return;
            GridView old;
            m_Details.TryGetValue(row, out old);
            if (relationIndex < 0 && expand && !m_LastRelation.TryGetValue(row, out relationIndex))
            {
                for (relationIndex = 0; relationIndex < GridControl.LevelTree.Nodes.Count; relationIndex++)
                {
                    if (GridControl.GetRelation(this, relationIndex) != null)
                        break;
                }
            }
            if (old != null && (!expand || old.m_RelationIndex != relationIndex))
                RemoveDetail(row, old);
            if (!expand || (old != null && old.m_RelationIndex == relationIndex))
                return;
            GridView detail = GridControl.CreateDetail(this, rowHandle, relationIndex);
            if (detail == null)
                return;
            m_Details[row] = detail;
            m_LastRelation[row] = relationIndex;
            Repaint();
        }

        public BaseView GetDetailView(int rowHandle, int relationIndex)
        {
            DataRow row = GetDataRow(rowHandle);
            GridView detail;
            if (row != null && m_Details.TryGetValue(row, out detail) && detail.m_RelationIndex == relationIndex)
                return detail;
            return null;
        }

        private void RemoveDetail(DataRow row, GridView detail)
        {
            m_Details.Remove(row);
            detail.m_Laid = false;
            if (GridControl.FocusedView == detail)
                GridControl.FocusedView = this;
            Repaint();
        }

        /// <summary>A copy of this template for one master row: same name, own columns, the template's handlers.</summary>
        internal GridView CopyAsDetail(GridView master, DataRow masterRow, int relationIndex)
        {
            GridView d = new GridView();
            d.Name = Name;
            d.GridControl = master.GridControl;
            d.FocusRectStyle = FocusRectStyle;
            d.m_Parent = master;
            d.m_Level = master.DetailLevel + 1;
            d.m_MasterRow = masterRow;
            d.m_RelationIndex = relationIndex;
            foreach (GridColumn c in Columns)
                d.Columns.Add(c.Copy());
            d.MouseDown = MouseDown;
            d.MouseMove = MouseMove;
            d.CustomDrawCell = CustomDrawCell;
            d.MasterRowGetRelationDisplayCaption = MasterRowGetRelationDisplayCaption;
            return d;
        }

        private string GetRelationCaption(int index)
        {
            MasterRowGetRelationNameEventArgs e = new MasterRowGetRelationNameEventArgs(GridControl.GetRelation(this, index).RelationName);
            MasterRowGetRelationDisplayCaption?.Invoke(this, e);
            return e.RelationName;
        }

        /// <summary>Places the header at area, the rows from rowsTop; returns the bottom.</summary>
        internal int Layout(Rectangle area, int rowsTop, Rectangle viewport)
        {
            GridControl grid = GridControl;
            int rowH = grid.RowHeight;
            m_Laid = true;
            m_Viewport = viewport;
            ResolveFocus();
            // Only level 0 gets expand buttons, so details in this stub nest one level deep, while
            // DevExpress also lets detail views open their own details.
            m_Button = m_Level == 0 && grid.HasRelations(this) ? ButtonWidth : 0;
            m_Header = new Rectangle(area.X, area.Y, area.Width, rowH);
            LayoutColumns(area.X + m_Button, area.Width - m_Button);
            foreach (DataRow row in new List<DataRow>(m_Details.Keys))
            {
                if (GetRowHandle(row) < 0)
                    RemoveDetail(row, m_Details[row]);
            }
            m_Rows.Clear();
            m_DetailRects.Clear();
            int y = rowsTop;
            int n = RowCount;
            for (int h = 0; h < n; h++)
            {
                m_Rows.Add(new Rectangle(area.X, y, area.Width, rowH));
                y += rowH;
                GridView d;
                if (m_Details.Count > 0 && m_Details.TryGetValue(m_Data[h].Row, out d))
                {
                    Rectangle r = new Rectangle(area.X + m_Button, y, area.Width - m_Button, 0);
                    r.Height = d.LayoutDetail(r, viewport) - y;
                    m_DetailRects.Add(new KeyValuePair<int, Rectangle>(h, r));
                    y = r.Bottom;
                }
            }
            if (n == 0 && m_Level > 0)
                y += rowH;
            return y;
        }

        /// <summary>A detail area: relation tabs, then this view's header and rows.</summary>
        private int LayoutDetail(Rectangle area, Rectangle viewport)
        {
            GridControl grid = GridControl;
            int rowH = grid.RowHeight;
            int count = grid.LevelTree.Nodes.Count;
            m_Area = area;
            m_Tabs = new Rectangle[count];
            m_TabText = new string[count];
            int x = area.X + 4;
            for (int i = 0; i < count; i++)
            {
                if (grid.GetRelation(m_Parent, i) == null)
                    continue;
                m_TabText[i] = m_Parent.GetRelationCaption(i);
                int w = TextRenderer.MeasureText(m_TabText[i] ?? string.Empty, grid.Font).Width + 16;
                m_Tabs[i] = new Rectangle(x, area.Y + 4, w, rowH);
                x += w + 2;
            }
            int top = area.Y + 4 + rowH;
            return Layout(new Rectangle(area.X + 4, top, area.Width - 8, rowH), top + rowH, viewport) + 6;
        }

        private void LayoutColumns(int x, int width)
        {
            List<GridColumn> cols = new List<GridColumn>();
            foreach (GridColumn c in Columns)
            {
                if (c.Visible && c.VisibleIndex >= 0)
                    cols.Add(c);
            }
            cols.Sort(delegate (GridColumn a, GridColumn b) { return a.VisibleIndex.CompareTo(b.VisibleIndex); });
            int n = cols.Count;
            int[] want = new int[n];
            int fixedW = 0, flexW = 0;
            for (int i = 0; i < n; i++)
            {
                want[i] = cols[i].Width > 0 ? cols[i].Width : 75;
                if (cols[i].MaxWidth > 0)
                    want[i] = Math.Min(want[i], cols[i].MaxWidth);
                if (cols[i].OptionsColumn.FixedWidth)
                    fixedW += want[i];
                else
                    flexW += want[i];
            }
            // columns fill the width: the flexible ones share what the fixed ones leave
            m_Cols = cols.ToArray();
            m_ColX = new int[n];
            m_ColW = new int[n];
            int cx = x;
            for (int i = 0; i < n; i++)
            {
                int w = want[i];
                if (!cols[i].OptionsColumn.FixedWidth && flexW > 0)
                    w = Math.Max(20, (int)((long)want[i] * Math.Max(0, width - fixedW) / flexW));
                if (i == n - 1 && x + width > cx)
                    w = x + width - cx;
                m_ColX[i] = cx;
                m_ColW[i] = w;
                cx += w;
            }
        }

        internal Rectangle GetRowBounds(int rowHandle)
        {
            return m_Laid && rowHandle >= 0 && rowHandle < m_Rows.Count ? m_Rows[rowHandle] : Rectangle.Empty;
        }

        /// <summary>The innermost view whose area holds the point.</summary>
        internal GridView ViewAt(Point p)
        {
            foreach (KeyValuePair<int, Rectangle> kv in m_DetailRects)
            {
                GridView d;
                if (kv.Value.Contains(p) && m_Viewport.Contains(p) && m_Details.TryGetValue(GetDataRow(kv.Key), out d))
                    return d.ViewAt(p);
            }
            return this;
        }

        public GridHitInfo CalcHitInfo(int x, int y)
        {
            return CalcHitInfo(new Point(x, y));
        }

        /// <summary>What lies at a point in grid control coordinates, for this view.</summary>
        public GridHitInfo CalcHitInfo(Point point)
        {
            GridHitInfo hit = new GridHitInfo(point);
            GridControl?.UpdateLayout();
            if (!m_Laid || !m_Viewport.Contains(point))
                return hit;
            foreach (KeyValuePair<int, Rectangle> kv in m_DetailRects)
            {
                if (kv.Value.Contains(point))
                {
                    hit.HitTest = GridHitTest.RowDetail;
                    hit.RowHandle = kv.Key;
                    return hit;
                }
            }
            for (int h = 0; h < m_Rows.Count; h++)
            {
                if (!m_Rows[h].Contains(point))
                    continue;
                hit.RowHandle = h;
                hit.InRow = true;
                hit.HitTest = point.X < m_Rows[h].X + m_Button ? GridHitTest.MasterRowButton : GridHitTest.RowCell;
                for (int i = 0; i < m_Cols.Length; i++)
                {
                    if (point.X >= m_ColX[i] && point.X < m_ColX[i] + m_ColW[i])
                        hit.Column = m_Cols[i];
                }
                break;
            }
            return hit;
        }

        internal void RaiseMouseDown(MouseEventArgs e)
        {
            MouseDown?.Invoke(this, e);
        }

        internal void RaiseMouseMove(MouseEventArgs e)
        {
            MouseMove?.Invoke(this, e);
        }

        /// <summary>A press in this view: relation tab, focus and selection, expand button, check cell.</summary>
        internal void ProcessMouseDown(MouseEventArgs e, Keys modifiers)
        {
            GridControl grid = GridControl;
            if (m_Parent != null)
            {
                int masterHandle = m_Parent.GetRowHandle(m_MasterRow);
                for (int i = 0; i < m_Tabs.Length; i++)
                {
                    if (i != m_RelationIndex && m_Tabs[i].Contains(e.Location))
                    {
                        m_Parent.SetMasterRowExpandedEx(masterHandle, i, true);
                        grid.FocusedView = m_Parent.GetDetailView(masterHandle, i) ?? m_Parent;
                        return;
                    }
                }
                if (m_Parent.ResolveFocus() != masterHandle)
                    m_Parent.FocusedRowHandle = masterHandle;
            }
            grid.FocusedView = this;
            GridHitInfo hit = CalcHitInfo(e.Location);
            // Presses on the column header come back with no row handle and end here, so a header
            // click does not sort by that column as it does in DevExpress.
            if (hit.RowHandle < 0 || hit.HitTest == GridHitTest.RowDetail)
                return;
            int h = hit.RowHandle;
            SelectTo(h, (modifiers & Keys.Shift) != 0, (modifiers & Keys.Control) != 0 && e.Button == MouseButtons.Left, e.Button);
            if (e.Button != MouseButtons.Left)
                return;
            RepositoryItemCheckEdit check = hit.Column == null ? null : hit.Column.ColumnEdit as RepositoryItemCheckEdit;
            if (hit.HitTest == GridHitTest.MasterRowButton)
            {
                SetMasterRowExpanded(h, !GetMasterRowExpanded(h));
            }
            else if (check != null && !check.ReadOnly)
            {
                DataRow row = GetDataRow(h);
                if (row.Table.Columns.Contains(hit.Column.FieldName))
                {
                    row[hit.Column.FieldName] = !IsChecked(row[hit.Column.FieldName]);
                    check.RaiseCheckedChanged(this);
                }
            }
        }

        internal void PaintHeader(Graphics g, GraphicsCache cache)
        {
            GridControl grid = GridControl;
            g.FillRectangle(SystemBrushes.Control, m_Header);
            AppearanceObject app = new AppearanceObject();
            for (int i = 0; i < m_Cols.Length; i++)
            {
                Rectangle c = new Rectangle(m_ColX[i], m_Header.Y, m_ColW[i], m_Header.Height);
                g.DrawString(m_Cols[i].Caption, grid.Font, SystemBrushes.ControlText, Rectangle.Inflate(c, -3, 0), app.GetStringFormat());
                g.DrawLine(SystemPens.ControlDark, c.Right - 1, c.Y + 2, c.Right - 1, c.Bottom - 3);
            }
            g.DrawLine(SystemPens.ControlDark, m_Header.X, m_Header.Bottom - 1, m_Header.Right, m_Header.Bottom - 1);
        }

        internal void Paint(Graphics g, GraphicsCache cache, bool withHeader)
        {
            GridControl grid = GridControl;
            bool focused = grid.FocusedView == this;
            if (withHeader)
                PaintHeader(g, cache);
            if (RowCount == 0 && m_Level > 0)
                g.FillRectangle(SystemBrushes.Window, m_Header.X, m_Header.Bottom, m_Header.Width, m_Header.Height);
            for (int h = 0; h < m_Rows.Count; h++)
            {
                Rectangle r = m_Rows[h];
                if (!r.IntersectsWith(m_Viewport))
                    continue;
                DataRow row = m_Data[h].Row;
                bool selected = m_Selected.Contains(row);
                Color back = !selected ? SystemColors.Window : focused ? SystemColors.Highlight : Color.FromArgb(214, 219, 233);
                Color fore = selected && focused ? SystemColors.HighlightText : SystemColors.WindowText;
                g.FillRectangle(cache.GetSolidBrush(back), r);
                for (int i = 0; i < m_Cols.Length; i++)
                {
                    Rectangle cell = new Rectangle(m_ColX[i], r.Y, m_ColW[i], r.Height);
                    PaintCell(g, cache, m_Cols[i], cell, h, row, fore, back);
                    g.DrawLine(SystemPens.ControlLight, cell.Right - 1, r.Y, cell.Right - 1, r.Bottom - 1);
                }
                g.DrawLine(SystemPens.ControlLight, r.X, r.Bottom - 1, r.Right, r.Bottom - 1);
                if (m_Button > 0)
                    PaintExpandButton(g, new Rectangle(r.X, r.Y, m_Button, r.Height), GetMasterRowExpanded(h));
            }
            foreach (KeyValuePair<int, Rectangle> kv in m_DetailRects)
            {
                GridView d;
                if (kv.Value.IntersectsWith(m_Viewport) && m_Details.TryGetValue(m_Data[kv.Key].Row, out d))
                    d.PaintDetail(g, cache);
            }
        }

        private void PaintDetail(Graphics g, GraphicsCache cache)
        {
            Font font = GridControl.Font;
            g.FillRectangle(SystemBrushes.Control, m_Area);
            g.DrawRectangle(SystemPens.ControlDark, m_Area.X, m_Area.Y, m_Area.Width - 1, m_Area.Height - 1);
            for (int i = 0; i < m_Tabs.Length; i++)
            {
                if (m_Tabs[i].IsEmpty)
                    continue;
                Rectangle t = m_Tabs[i];
                g.FillRectangle(i == m_RelationIndex ? SystemBrushes.Window : SystemBrushes.ControlLight, t);
                g.DrawRectangle(SystemPens.ControlDark, t.X, t.Y, t.Width - 1, t.Height - 1);
                TextRenderer.DrawText(g, m_TabText[i], font, t, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
            Paint(g, cache, true);
        }

        /// <summary>One cell: CustomDrawCell, then the default check box or text unless handled.</summary>
        private void PaintCell(Graphics g, GraphicsCache cache, GridColumn col, Rectangle cell, int h, DataRow row, Color fore, Color back)
        {
            string field = col.FieldName;
            if (string.IsNullOrEmpty(field) || !row.Table.Columns.Contains(field) || row.RowState == DataRowState.Deleted)
                return;
            AppearanceObject app = new AppearanceObject();
            app.Font = GridControl.Font;
            app.ForeColor = fore;
            app.BackColor = back;
            Rectangle bounds = new Rectangle(cell.X, cell.Y + 1, cell.Width - 1, cell.Height - 2);
            RowCellCustomDrawEventArgs e = new RowCellCustomDrawEventArgs(g, cache, bounds, app, col, row[field], h);
            GraphicsState state = g.Save();
            g.SetClip(bounds, CombineMode.Intersect);
            try
            {
                CustomDrawCell?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("CustomDrawCell: " + ex);
                e.Handled = false;
            }
            if (!e.Handled)
            {
                if (col.ColumnEdit is RepositoryItemCheckEdit)
                    PaintCheck(g, bounds, IsChecked(e.CellValue));
                else
                    g.DrawString(Convert.ToString(e.CellValue), app.Font, app.GetForeBrush(cache), Rectangle.Inflate(bounds, -2, 0), app.GetStringFormat());
            }
            g.Restore(state);
        }

        private static void PaintCheck(Graphics g, Rectangle r, bool on)
        {
            Rectangle b = new Rectangle(r.X + (r.Width - 13) / 2, r.Y + (r.Height - 13) / 2, 12, 12);
            g.FillRectangle(SystemBrushes.Window, b);
            g.DrawRectangle(SystemPens.ControlDarkDark, b);
            if (!on)
                return;
            using (Pen pen = new Pen(SystemColors.WindowText, 2))
                g.DrawLines(pen, new Point[] { new Point(b.X + 3, b.Y + 6), new Point(b.X + 5, b.Y + 9), new Point(b.X + 9, b.Y + 3) });
        }

        private static void PaintExpandButton(Graphics g, Rectangle r, bool expanded)
        {
            Rectangle b = new Rectangle(r.X + (r.Width - 9) / 2, r.Y + (r.Height - 9) / 2, 8, 8);
            g.FillRectangle(SystemBrushes.Window, b);
            g.DrawRectangle(SystemPens.ControlDarkDark, b);
            g.DrawLine(SystemPens.WindowText, b.X + 2, b.Y + 4, b.X + 6, b.Y + 4);
            if (!expanded)
                g.DrawLine(SystemPens.WindowText, b.X + 4, b.Y + 2, b.X + 4, b.Y + 6);
        }

        /// <summary>
        /// NullStyle and ValueGrayed are never read: a null or DBNull cell draws unchecked and
        /// toggles to true, while DevExpress draws such a value as NullStyle sets.
        /// </summary>
        private static bool IsChecked(object value)
        {
            if (value is bool)
                return (bool)value;
            bool result;
            return value != null && bool.TryParse(value.ToString(), out result) && result;
        }
    }
}
