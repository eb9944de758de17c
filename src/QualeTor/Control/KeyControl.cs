/*
 * Routes keyboard shortcuts and menu commands to actions on a master-detail grid whose rows come
 * from the shared DataSet on DataHandle. Projects sit at the top level, with host, rule and
 * extension rows below them, linked by Project_Id. All state is static, and the grid must be
 * assigned before any action runs because most actions read its focused or main view. Copy and
 * export fill a shared list of detached row clones plus the source table name, and paste drains
 * them into the table of that name and then clears both. NeedChangedEvent is switched off around
 * bulk edits so code watching it can skip per-row change handling.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace QualeTor
{
    class KeyControl
    {
        #region Basic Fields

        /// <summary>
        /// Must be assigned before any action runs, because the actions read its views directly.
        /// </summary>
        private static GridControl m_GridControl = null;

        public static string CopyTableName
        {
            get { return m_CopyTableName; }
            set { m_CopyTableName = value; }
        }
        
        /// <summary>
        /// Name of the table the copied rows came from; an empty string means nothing is staged for
        /// paste.
        /// </summary>
        private static string m_CopyTableName = String.Empty;
        /// <summary>
        /// Detached clones made by CopyItems or ExportProject. NewRow gives them the table's
        /// schema, but they are not in its Rows until PasteItems adds them.
        /// </summary>
        private static ArrayList m_CopyList = new ArrayList();

        public static bool NeedChangedEvent
        {
            get { return m_NeedChangedEvent; }
            set { m_NeedChangedEvent = value; }
        }
        
        /// <summary>
        /// Starts true. ExchangeItemOrder and PasteItems set it false while they write rows and set
        /// it back afterwards.
        /// </summary>
        private static bool m_NeedChangedEvent = true;

        public static GridControl GridControl
        {
            get { return m_GridControl; }
            set { m_GridControl = value; }
        }

        public static bool SuspendRowChangedEvent
        {
            get { return m_SuspendRowChangedEvent; }
            set { m_SuspendRowChangedEvent = value; }
        }
        
        private static bool m_SuspendRowChangedEvent = false;

        #endregion

        #region General Control Segment

        /// <summary>
        /// 键盘命令
        /// </summary>
        /// <param name="e"></param>
        internal static void HandleKeyDown(KeyEventArgs e)
        {
            // Shortcuts do nothing unless DataHandle.IsLocal is true.
            if (!DataHandle.IsLocal)
            {
                return;
            }
            // Most letter keys act only while Ctrl is held, but Return, Space and Delete act on
            // their own. With Shift, Ctrl+U and Ctrl+N insert at the focused position instead of
            // appending.
            switch (e.KeyCode)
            {
                case Keys.Up:
                    if (e.Control)
                    {
                        PromoteItem();
                    }
                    break;
                case Keys.Down:
                    if (e.Control)
                    {
                        DemoteItem();
                    }
                    break;
                case Keys.Return:
                    ToggleDetailView();
                    break;
                case Keys.Space:
                    ToggleEnabled();
                    break;
                case Keys.D:
                    if (e.Control)
                    {
                        EditItem();
                    }
                    break;
                case Keys.W:
                    if (e.Control)
                    {
                        WillowAction.ShowAbout();
                    }
                    break;
                case Keys.G:
                    if (e.Control)
                    {
                        WillowAction.ShowConfig();
                    }
                    break;
                #region CopyPast Control

                case Keys.Delete:
                    DeleteItems();
                    break;
                case Keys.C:
                    if (e.Control)
                    {
                        CopyItems();
                    }
                    break;
                case Keys.V:
                    if (e.Control)
                    {
                        PasteItems();
                    }
                    break;

                #endregion

                #region Add Menu

                case Keys.P:
                    if (e.Control)
                    {
                        AddProject();
                    }
                    break;
                case Keys.U:
                    if (e.Control)
                    {
                        AddRule(e.Shift);
                    }
                    break;
                case Keys.O:
                    if (e.Control)
                    {
                        AddHost();
                    }
                    break;
                case Keys.N:
                    if (e.Control)
                    {
                        AddExten(e.Shift);
                    }
                    break;

                    #endregion 
            }
        }

        /// <summary>
        /// 菜单中执行的操作
        /// </summary>
        /// <param name="key"></param>
        internal static void HandleMenuDown(string key)
        {
            if (!DataHandle.IsLocal)
            {
                return;
            }
            // key must be the exact name of a MenuActionType member, since Enum.Parse throws for
            // any other string. A parsed value that is not listed below does nothing.
            MenuActionType type = (MenuActionType)Enum.Parse(typeof(MenuActionType), key);
            switch (type)
            {
                case MenuActionType.PromoteItem:
                    PromoteItem();
                    break;
                case MenuActionType.DemoteItem:
                    DemoteItem();
                    break;

                #region 基础菜单项

                case MenuActionType.About:
                    WillowAction.ShowAbout();
                    break;
                case MenuActionType.Config:
                    WillowAction.ShowConfig();
                    break;
                #endregion

                #region Copy Paste
                // The per-type delete, copy and paste entries share one handler, because each
                // handler acts on whichever view has focus, not on the type named in the menu.
                case MenuActionType.DeleteProject:
                case MenuActionType.DeleteRule:
                case MenuActionType.DeleteHost:
                case MenuActionType.DeleteExten:
                    DeleteItems();
                    break;
                case MenuActionType.CopyProject:
                case MenuActionType.CopyRule:
                case MenuActionType.CopyHost:
                case MenuActionType.CopyExten:
                    CopyItems();
                    break;
                case MenuActionType.PasteProject:
                case MenuActionType.PasteRule:
                case MenuActionType.PasteHost:
                case MenuActionType.PasteExten:
                    PasteItems();
                    break;
                #endregion

                #region 文件及结构菜单

                case MenuActionType.ManHost:
                    ManHost();
                    break;
                case MenuActionType.AddProject:
                    AddProject();
                    break;
                case MenuActionType.ExportProject:
                    ExportProject();
                    break;
                // The insert variants pass true, so the new row goes at the focused row position
                // instead of at the end of the table.
                case MenuActionType.AddRule:
                case MenuActionType.InsertRule:
                    AddRule(type == MenuActionType.InsertRule);
                    break;
                case MenuActionType.AddHost:
                    AddHost();
                    break;
                case MenuActionType.AddExten:
                case MenuActionType.InsertExten:
                    AddExten(type == MenuActionType.InsertExten);
                    break;
                #endregion 

                #region Edit Project

                case MenuActionType.EditProject:
                case MenuActionType.EditRule:
                case MenuActionType.EditHost:
                case MenuActionType.EditExten:
                    EditItem();
                    break;

                #endregion 
            }
        }

        /// <summary>
        /// 显示子表格
        /// </summary>
        internal static void ToggleDetailView()
        {
            // At detail level 0 (a project row), Return expands or collapses that row. Inside a
            // detail view it collapses the parent row that owns the detail, which returns to the
            // project list.
            GridView view = m_GridControl.FocusedView as GridView;
            int nCurRow = view.FocusedRowHandle;
            if (view.DetailLevel == 0)
            {
                if (!view.GetMasterRowExpanded(nCurRow))
                {
                    view.SetMasterRowExpanded(nCurRow, true);
                }
                else
                {
                    view.SetMasterRowExpanded(nCurRow, false);
                }
            }
            else
            {
                view = view.ParentView as GridView;
                view.SetMasterRowExpanded(view.FocusedRowHandle, false);
            }
        }

        /// <summary>
        /// 启用当前项
        /// </summary>
        internal static void ToggleEnabled()
        {
            // Flips Enabled on each selected row separately, so a mixed selection is inverted row
            // by row rather than set to one value. Handles with no data row return null and are
            // skipped.
            GridView view = m_GridControl.FocusedView as GridView;
            int[] indexes = view.GetSelectedRows();
            DataRow dr;
            for (int i = 0; i < indexes.Length; i++)
            {
                dr = view.GetDataRow(indexes[i]);
                if (dr != null)
                {
                    dr["Enabled"] = !Convert.ToBoolean(dr["Enabled"]);
                }
            }
        }

        /// <summary>
        /// 删除当前选中项目
        /// </summary>
        internal static void DeleteItems()
        {
            GridView view = m_GridControl.FocusedView as GridView;
            if (view != null)
            {
                // After deletion the selection moves to row handle 0, the first row of the view.
                view.DeleteSelectedRows();
                view.SelectRow(0);
            }
        }

        /// <summary>
        /// 编辑当前项
        /// </summary>
        internal static void EditItem()
        {
            GridView view = m_GridControl.FocusedView as GridView;
            if (view != null)
            {
                DataRow dr = view.GetFocusedDataRow();
                if (dr == null)
                {
                    return;
                }
                // Level 0 is the project grid. Below it, the editor is chosen by the row's table
                // name, which must match a LevelRelationType member name; a table matching none of
                // them opens nothing.
                if (view.DetailLevel == 0)
                {
                    EditProject ep = new EditProject(dr);
                    ep.ShowDialog();
                }
                else
                {
                    string typeName = dr.Table.TableName;
                    if (typeName == LevelRelationType.OverrideHost.ToString())
                    {
                        EditHost eh = new EditHost(dr);
                        eh.ShowDialog();
                    }
                    else if (typeName == LevelRelationType.ResponseRule.ToString())
                    {
                        EditRule er = new EditRule(dr);
                        er.ShowDialog();
                    }
                    else if (typeName == LevelRelationType.Extension.ToString())
                    {
                        EditExten eext = new EditExten(dr);
                        eext.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// 主机管理
        /// </summary>
        internal static void ManHost()
        {
            GridView view = m_GridControl.FocusedView as GridView;
            if (view != null)
            {
                DataRow dr = view.GetFocusedDataRow();
                if (dr == null)
                {
                    return;
                }
                frmManHost fmh = new frmManHost(dr);
                fmh.ShowDialog();
            }
        }

        /// <summary>
        /// 根据需要显示不同类型的子表
        /// </summary>
        /// <param name="type"></param>
        internal static void ShowTable(LevelRelationType type)
        {
            GridView view = m_GridControl.FocusedView as GridView;
            // The enum value doubles as the relation index for SetMasterRowExpandedEx, so the
            // LevelRelationType order must match the grid's detail relations. Project stands for
            // the top level and expands nothing.
            int nDetailLevel = (int)type;
            if (type != LevelRelationType.Project)
            {
                if (view.DetailLevel == 0)
                {
                    view.SetMasterRowExpandedEx(view.FocusedRowHandle, nDetailLevel, true);
                }
                else
                {
                    // From a detail view, the owning project row is found through the parent row
                    // handle, and the requested relation is opened there.
                    GridView parentView = view.ParentView as GridView;
                    parentView.SetMasterRowExpandedEx(view.GetParentRowHandle(view.FocusedRowHandle), nDetailLevel, true);
                }
            }
        }

        #endregion

        #region CopyPaste

        internal static void CopyItems()
        {
            GridView view = m_GridControl.FocusedView as GridView;
            int[] indexes = view.GetSelectedRows();
            // Any earlier copy is discarded even when the current selection is empty. The table
            // name is then left empty, so a later paste does nothing.
            m_CopyList.Clear();
            m_CopyTableName = "";
            DataRow oldRow, newRow;
            for (int i = 0; i < indexes.Length; i++)
            {
                oldRow = view.GetDataRow(indexes[i]);
                if (oldRow != null)
                {
                    newRow = oldRow.Table.NewRow();
                    // Cloning the ItemArray puts the column values into a new detached row,
                    // leaving the source row untouched.
                    newRow.ItemArray = oldRow.ItemArray.Clone() as object[];

                    m_CopyList.Add(newRow);
                    // Set on each pass, so it ends as the table of the last copied row.
                    m_CopyTableName = oldRow.Table.TableName;
                }
            }
        }

        /// <summary>
        /// 上移
        /// </summary>
        internal static void PromoteItem()
        {
            GridView view = m_GridControl.FocusedView as GridView;
            int nFocusedRow = view.FocusedRowHandle;
            // Handle 0 is the first row, so that row cannot move up. Otherwise it swaps with the
            // row one handle above; for example, focus on 3 swaps Order values with row 2.
            if (nFocusedRow > 0)
            {
                DataRow srcRow = view.GetDataRow(nFocusedRow);
                DataRow destRow = view.GetDataRow(nFocusedRow - 1);
                ExchangeItemOrder(srcRow, destRow, "Project_Id");
            }
        }

        /// <summary>
        /// 下移
        /// </summary>
        internal static void DemoteItem()
        {
            GridView view = m_GridControl.FocusedView as GridView;
            int nFocusedRow = view.FocusedRowHandle;
            // The last row, at handle RowCount - 1, cannot move down.
            if ((nFocusedRow < (view.RowCount - 1)))
            {
                DataRow srcRow = view.GetDataRow(nFocusedRow);
                DataRow destRow = view.GetDataRow(nFocusedRow + 1);
                ExchangeItemOrder(srcRow, destRow, "Project_Id");
            }
        }

        /// <summary>
        /// 交换两行
        /// </summary>
        /// <param name="srcRow"></param>
        /// <param name="destRow"></param>
        /// <param name="refKey"></param>
        internal static void ExchangeItemOrder(DataRow srcRow, DataRow destRow, string refKey)
        {
            DataTable srcTable = srcRow.Table;
            DataTable destTable = destRow.Table;
            // Rows are swapped only when both are in the same table and share refKey, so a move
            // never crosses into another project's items. The rows stay where they are in the
            // table and only their Order values trade places; for example, Order 2 and 5 become 5
            // and 2.
            if (srcTable == destTable && srcRow[refKey].ToString() == destRow[refKey].ToString())
            {
                string strField = "Order";
                // The earlier flag value is saved and restored rather than reset to true, so a
                // caller that already had it off keeps it off.
                bool change = NeedChangedEvent;
                NeedChangedEvent = false;
                object oTemp = srcRow[strField];
                srcRow[strField] = destRow[strField];
                destRow[strField] = oTemp;
                NeedChangedEvent = change;
            }
        }

        internal static void PasteItems()
        {
            GridView view = m_GridControl.FocusedView as GridView;
            if (view != null)
            {
                // When the name is empty or the list is empty, nothing is staged and the method
                // does nothing.
                if (m_CopyTableName != "" && m_CopyList.Count > 0)
                {
                    int nRow = view.FocusedRowHandle;
                    DataRow targetRow = view.GetDataRow(nRow);
                    DataTable dtPaste = DataHandle.DataDS.Tables[CopyTableName];
                    // A focused data row is required because its Project_Id becomes the owner of
                    // pasted detail rows. If this test fails, the staged rows are still cleared
                    // below without being added.
                    if (nRow >= 0 && dtPaste != null && targetRow != null)
                    {
                        NeedChangedEvent = false;
                        DataRow sourceRow;
                        for (int i = 0; i < m_CopyList.Count; i++)
                        {
                            sourceRow = m_CopyList[i] as DataRow;
                            // Copied projects are duplicated together with their detail rows
                            // through CopyProject. Other rows are re-parented to the focused row's
                            // project and added as they are.
                            if (m_CopyTableName == LevelRelationType.Project.ToString())
                            {
                                CopyProject(sourceRow);
                            }
                            else
                            {
                                sourceRow["Project_Id"] = targetRow["Project_Id"];
                                // The staged row itself is added, not a fresh clone. Because the
                                // list is cleared afterwards, each copy can be pasted only once.
                                dtPaste.Rows.Add(sourceRow);
                            }
                        }
                        // Set back to true, not to whatever value it had before.
                        NeedChangedEvent = true;
                    }

                    // Opens the detail of the pasted type under the focused project. It parses the
                    // table name, so a table whose name is not a LevelRelationType member throws
                    // here.
                    ShowTable((LevelRelationType)Enum.Parse(typeof(LevelRelationType), m_CopyTableName));
                    m_CopyTableName = "";
                    m_CopyList.Clear();
                }
            }
        }

        #endregion

        #region Tree Add New Item

        /// <summary>
        /// 导出选中的Project
        /// </summary>
        private static void ExportProject()
        {
            GridView view = m_GridControl.FocusedView as GridView;
            int[] indexes = view.GetSelectedRows();
            // Stages rows only at the project level, cloning them the same way CopyItems does.
            // Unlike CopyItems, it leaves the stored table name unchanged when no row is copied.
            if (view.DetailLevel == 0)
            {
                m_CopyList.Clear();
                DataRow oldRow, newRow;
                for (int i = 0; i < indexes.Length; i++)
                {
                    oldRow = view.GetDataRow(indexes[i]);
                    if (oldRow != null)
                    {
                        newRow = oldRow.Table.NewRow();
                        newRow.ItemArray = oldRow.ItemArray.Clone() as object[];

                        m_CopyList.Add(newRow);
                        m_CopyTableName = oldRow.Table.TableName;
                    }
                }
            }
        }

        /// <summary>
        /// 添加方案
        /// </summary>
        /// <returns></returns>
        internal static DataRow AddProject()
        {
            DataSet ds = DataHandle.DataDS;
            DataRow drResult = ds.Tables["Project"].NewRow();
            // New projects are attached to the first dsProject row, so that table must hold at
            // least one row or the indexer throws.
            drResult["dsProject_Id"] = ds.Tables["dsProject"].Rows[0]["dsProject_Id"];
            drResult["Enabled"] = true;
            drResult.Table.Rows.Add(drResult);
            // Refreshes the main view so the new project shows. The added row gets Enabled set to
            // true and no other values here.
            m_GridControl.MainView.RefreshData();
            return drResult;
        }

        /// <summary>
        /// 添加主机
        /// </summary>
        internal static void AddHost()
        {
            DataSet ds = DataHandle.DataDS;
            DataTable h = ds.Tables["OverrideHost"];
            DataRow hostRow = h.NewRow();
            GridView view = m_GridControl.FocusedView as GridView;
            int nFocusedRow = view.FocusedRowHandle;
            // A negative handle means no data row has focus, so nothing is added.
            if (nFocusedRow < 0)
            {
                return;
            }
            // The new host takes the project of the focused row, which can be a project row or a
            // sibling detail row, since both carry Project_Id.
            hostRow["Project_Id"] = view.GetDataRow(nFocusedRow)["Project_Id"];
            hostRow["Enabled"] = true;
            h.Rows.Add(hostRow);
            ShowTable(LevelRelationType.OverrideHost);
        }

        /// <summary>
        /// 添加响应
        /// </summary>
        internal static void AddRule(bool insert = false)
        {
            DataSet ds = DataHandle.DataDS;
            DataTable r = ds.Tables["ResponseRule"];
            DataRow ruleRow = r.NewRow();
            GridView view = m_GridControl.FocusedView as GridView;
            int nFocusedRow = view.FocusedRowHandle;
            if (nFocusedRow < 0)
            {
                return;
            }
            ruleRow["Project_Id"] = view.GetDataRow(nFocusedRow)["Project_Id"];
            ruleRow["Enabled"] = true;
            if (insert)
            {
                // InsertAt treats the focused row handle as a position in the whole ResponseRule
                // table, not within the project; for example, focus on handle 2 puts the rule at
                // table index 2.
                r.Rows.InsertAt(ruleRow, nFocusedRow);
            }
            else
            {
                r.Rows.Add(ruleRow);
            }
            ShowTable(LevelRelationType.ResponseRule);
        }

        /// <summary>
        /// 添加扩展
        /// </summary>
        private static void AddExten(bool insert = false)
        {
            DataSet ds = DataHandle.DataDS;
            DataTable r = ds.Tables["Extension"];
            DataRow extenRow = r.NewRow();
            GridView view = m_GridControl.FocusedView as GridView;
            int nFocusedRow = view.FocusedRowHandle;
            if (nFocusedRow < 0)
            {
                return;
            }
            extenRow["Project_Id"] = view.GetDataRow(nFocusedRow)["Project_Id"];
            extenRow["Enabled"] = true;
            if (insert)
            {
                // Positioned the same way as in AddRule, but against the Extension table.
                r.Rows.InsertAt(extenRow, nFocusedRow);
            }
            else
            {
                r.Rows.Add(extenRow);
            }
            ShowTable(LevelRelationType.Extension);
        }

        #endregion

        #region Copy Project

        /// <summary>
        /// Resolves a main-view row handle to its data row and ignores negative handles.
        /// </summary>
        private static void CopyProject(int rowHandle)
        {
            if (rowHandle >= 0)
            {
                GridView v = m_GridControl.MainView as GridView;
                CopyProject(v.GetDataRow(rowHandle));
            }
        }

        private static void CopyProject(DataRow dr)
        {
            if (dr != null)
            {
                GridView v = m_GridControl.MainView as GridView;
                DataRow srcRow = dr;
                object oId = srcRow["dsProject_Id"];
                // The old Project_Id is cast to int, so the column must hold an int. The new id is
                // read back from the row AddNew creates, so the column has to produce a value on
                // creation.
                int oPId = (int)srcRow["Project_Id"];
                object oName = srcRow["Name"];
                // The copy goes through the main view's DataView, so it lands in the project
                // table. It starts disabled and gets " Copy" appended to its name, so "Main"
                // becomes "Main Copy".
                DataRowView newProject = ((DataView)v.DataSource).AddNew();
                int nPId = (int)newProject["Project_Id"];
                newProject["Enabled"] = false;
                newProject["Name"] = string.Format("{0} Copy", oName);
                newProject["dsProject_Id"] = oId;
                // EndEdit commits the new project before any child rows reference its id.
                newProject.EndEdit();

                DataSet ds = DataHandle.DataDS;
                // Each detail table is copied in turn, and every child row moves from the old id
                // to the new one.
                CopyProject(ds, oPId, nPId, LevelRelationType.ResponseRule.ToString());
                CopyProject(ds, oPId, nPId, LevelRelationType.OverrideHost.ToString());
                CopyProject(ds, oPId, nPId, LevelRelationType.Extension.ToString());
            }
        }

        private static void CopyProject(DataSet ds, int oldId, int newId, string tableName)
        {
            DataTable n = ds.Tables[tableName];
            if (n == null)
            {
                return;
            }
            // The filter embeds the id as a number, as in "Project_Id = 7". All matches are
            // selected before any row is added, so the new copies are not picked up again.
            DataRow[] drs = n.Select(String.Format("Project_Id = {0}", oldId));
            foreach (DataRow dr in drs)
            {
                DataRow newRow = CopyDataRow(dr);
                newRow["Project_Id"] = newId;
                ds.Tables[tableName].Rows.Add(newRow);
            }
        }

        private static DataRow CopyDataRow(DataRow row)
        {
            DataRow newRow = row.Table.NewRow();
            string columnName = "";
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                columnName = row.Table.Columns[i].ColumnName;
                // Copies values column by column into a detached row, which the caller then adds.
                newRow[columnName] = row[columnName];
            }
            return newRow;
        }

        #endregion
    }
}
