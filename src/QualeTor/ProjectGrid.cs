/*
 * Hosts a master-detail grid of projects, each with three detail levels (response rules, override
 * hosts and extensions), together with a toolbar and drag-and-drop. On Load, InitData gets the
 * DataSet from DataHandle, seeds a default project when the Project table is empty, renumbers
 * Order columns and binds the grid to the "Project" table. Mouse-up records which view and row
 * were hit in m_DDType, m_HitInfo and m_ClickRow, so a right click can open a context menu built
 * for that view. A drop either adds rules from files or sessions, or passes a dragged row to
 * KeyControl for reordering. Toolbar handlers mostly forward to WillowAction and DataHandle, and
 * the local/net toggle switches which buttons and editors are usable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using DevExpress.XtraGrid.Menu;
using DevExpress.Utils;

using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using DevExpress.XtraEditors;
using System.Reflection;


namespace QualeTor
{
    public partial class ProjectGrid : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Hit info from the last mouse-up. For a detail level it is computed against the detail
        /// view, and it is null when the click missed a data row there. DoShowMenu does nothing
        /// while it is null.
        /// </summary>
        private GridHitInfo m_HitInfo;
        /// <summary>
        /// Row under the last mouse-up, set only when that click landed on a data row of a detail
        /// view. Other clicks leave it unchanged, so it can still hold an earlier row.
        /// </summary>
        private DataRowView m_ClickRow;
        internal DataRow m_CopyRow;
        /// <summary>
        /// Detail view that m_ClickRow was taken from; the two are always set together.
        /// </summary>
        private GridView m_ClickGV;

        /// <summary>
        /// The DataSet the grid is bound to. It holds the Project, dsProject, ResponseRule and
        /// Extension tables. RefreshData replaces this reference with DataHandle.DataDS.
        /// </summary>
        private DataSet m_ds;

        private string[] m_URLList;
        public string[] UrlList
        {
            get { return m_URLList; }
            set { m_URLList = value; }
        }

        //Drag
        private DDType m_DDType;
        /// <summary>
        /// Optional owner. When it is set, RefreshData and the toolbar enable checkbox call
        /// RefreshIcon on it; when it is null those calls are skipped.
        /// </summary>
        internal Willow MyWillow = null;
        /// <summary>
        /// Row hit by a plain left-button press, kept so MouseMove can start a row drag. It is
        /// cleared on every press and once a drag starts.
        /// </summary>
        private GridHitInfo downHitInfo = null;


        /// <summary>
        /// Only builds the designer components. Data is loaded later, in the Load handler.
        /// </summary>
        public ProjectGrid()
        {
            InitializeComponent();
        }

        #region Init
        /// <summary>
        /// Hands the grid and this control to DataHandle and KeyControl before loading, then reads
        /// the DataSet. When the Project table is empty, it makes sure a dsProject row exists to
        /// act as the parent. If the default XML file exists and holds ResponseRule rows, it adds a
        /// project named "Fiddler" containing copies of those rules. Renumbering happens before
        /// binding so the grid shows the compacted Order values.
        /// </summary>
        private void InitData()
        {
            DataHandle.GridControl = this.gridControl1;
            KeyControl.GridControl = this.gridControl1;
            DataHandle.ProjectGrid = this;

            // A null DataSet leaves the grid without a data source, and renumbering and binding
            // are skipped.
            m_ds = DataHandle.LoadXml();
            if (m_ds == null)
                return;

            DataTable dtProject = m_ds.Tables["Project"];
            if (dtProject.Rows.Count == 0)
            {
                DataTable dtDSProject = m_ds.Tables["dsProject"];
                DataTable dtResponse = m_ds.Tables["ResponseRule"];

                DataRow rowDSProject;
                if (dtDSProject.Rows.Count == 0)
                {
                    rowDSProject = dtDSProject.NewRow();
                    // RoundtripKind keeps the DateTimeKind of the local time in the text, so
                    // reading it back gives the same kind of value.
                    rowDSProject["LastSave"] = XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.RoundtripKind);
                    rowDSProject["FiddlerVersion"] = Assembly.GetExecutingAssembly().GetName().Version;
                    dtDSProject.Rows.Add(rowDSProject);
                }
                else
                {
                    // Only the first dsProject row is used as the parent; any further rows are
                    // ignored.
                    rowDSProject = dtDSProject.Rows[0];
                }

                DataRow tmpRow;
                //读取默认的规则
                if (System.IO.File.Exists(Config.sDefXmlPath))
                {
                    DataSet dsDefault = new DataSet();
                    dsDefault.DataSetName = "defaultData";
                    // InferSchema builds the tables from whatever elements the file contains. The
                    // ResponseRule table is checked for null, but the State table is read directly
                    // below, so the file is expected to contain a State table with at least one
                    // row.
                    dsDefault.ReadXml(Config.sDefXmlPath, XmlReadMode.InferSchema);
                    DataTable dtDefRule = dsDefault.Tables["ResponseRule"];
                    if (dtDefRule != null && dtDefRule.Rows.Count > 0)
                    {
                        tmpRow = dtProject.NewRow();
                        tmpRow["Name"] = "Fiddler";
                        tmpRow["Enabled"] = dsDefault.Tables["State"].Rows[0]["Enabled"];
                        // Links the new project to the dsProject parent row through its key, which
                        // is what the Project table's parent relation uses.
                        tmpRow["dsProject_Id"] = rowDSProject["dsProject_Id"];
                        dtProject.Rows.Add(tmpRow);

                        // Project_Id is read back after the row is added. Whatever id the table
                        // holds for the row at that point becomes the foreign key of every copied
                        // rule.
                        int iProjectID = (int)tmpRow["Project_Id"];
                        // Only Match, Action and Enabled are copied from each default rule; every
                        // other column of the default file is dropped.
                        for (int i = 0;i < dtDefRule.Rows.Count;i++)
                        {
                            tmpRow = dtResponse.NewRow();
                            DataRow defRow = dtDefRule.Rows[i];
                            tmpRow["Match"] = defRow["Match"];
                            tmpRow["Action"] = defRow["Action"];
                            tmpRow["Enabled"] = defRow["Enabled"];
                            tmpRow["Project_Id"] = iProjectID;
                            
                            dtResponse.Rows.Add(tmpRow);
                        }
                    }
                }
            }

            ReorderTable();
            gridControl1.DataSource = m_ds;
            // DataMember "Project" makes projectView show project rows. Detail rows come from the
            // relations named in the designer's level tree.
            gridControl1.DataMember = "Project";
        }
        #endregion

        #region Method
        /// <summary>
        /// Renumbers every table that has an "Order" column. Its rows are sorted by Order ascending
        /// and rewritten as 1..n, which closes gaps and breaks ties. For example, orders 3, 7, 7,
        /// 10 become 1, 2, 3, 4. Numbering runs across the whole table, not per project, so the
        /// rules of all projects share one sequence. KeyControl's row-changed handling is suspended
        /// while the values are rewritten and re-enabled afterwards.
        /// </summary>
        private void ReorderTable()
        {
            if (m_ds == null)
                return;

            KeyControl.SuspendRowChangedEvent = true;
            foreach (DataTable tbl in m_ds.Tables)
            {
                string sOrder = "Order";
                if (tbl.Columns.Contains(sOrder))
                {
                    DataRow[] rows = tbl.Select(null, "Order ASC");
                    for (int i = 0; i < rows.Length; i++)
                        rows[i][sOrder] = i + 1;
                }
            }
            KeyControl.SuspendRowChangedEvent = false;
        }

        

        /// <summary>
        /// Returns the hit on the given detail view, or null when there is no view or the point is
        /// not over a data row. Negative handles mean no data row, so they count as a miss.
        /// </summary>
        private GridHitInfo getDetailHitInfo(GridView detailGrid, Point p)
        {
            GridHitInfo info = null;
            if (detailGrid != null)
            {
                info = detailGrid.CalcHitInfo(p);
                if (info.RowHandle < 0)
                    return null;
            }
            else
            {
                return null;
            }
            return info;
        }

        /// <summary>
        /// Maps the drag/drop type to its LevelRelationType index and asks the master row under p
        /// for the detail view at that level. For DDProject or None the level stays 0. The result
        /// is null when p is not over a master row or when GetDetailView yields no GridView.
        /// </summary>
        private GridView getDetailGridView(GridView mainGrid, Point p, DDType type)
        {
            GridView detailGV = null;
            GridHitInfo info = mainGrid.CalcHitInfo(p);
            int level = 0;
            if (type == DDType.DDHost)
            {
                level = (int)LevelRelationType.OverrideHost;
            }
            else if (type == DDType.DDRule)
            {
                level = (int)LevelRelationType.ResponseRule;
            }
            else if (type == DDType.DDExten)
            {
                level = (int)LevelRelationType.Extension;
            }

            if (info.RowHandle >= 0)
            {
                detailGV = mainGrid.GetDetailView(info.RowHandle, level) as GridView;
            }

            return detailGV;
        }

        #endregion

        #region Event
        /// <summary>
        /// Classifies the click. A cell of projectView is a project click. In the detail area the
        /// master hit does not tell which level was clicked, so the focused view's name decides
        /// between rule, host and extension. Anything else is None. For the detail types it then
        /// resolves the detail view and row; otherwise the master hit is kept as it is.
        /// </summary>
        private void gridControl1_MouseUp(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);

            GridHitInfo hitMain = this.projectView.CalcHitInfo(p);
            if (hitMain.HitTest == GridHitTest.RowCell)
            {
                m_DDType = DDType.DDProject;
            }
            else if (hitMain.HitTest == GridHitTest.RowDetail)
            {
                if (this.gridControl1.FocusedView.Name == this.ruleView.Name)
                {
                    m_DDType = DDType.DDRule;
                }
                else if (this.gridControl1.FocusedView.Name == this.hostView.Name)
                {
                    m_DDType = DDType.DDHost;
                }
                else if (this.gridControl1.FocusedView.Name == this.extenView.Name)
                {
                    m_DDType = DDType.DDExten;
                }
                else
                {
                    m_DDType = DDType.None;
                }
            }
            else
            {
                m_DDType = DDType.None;
            }

            if (m_DDType == DDType.DDRule ||
                m_DDType == DDType.DDHost ||
                m_DDType == DDType.DDExten)
            {
                GridView detailGV = getDetailGridView(projectView, p, m_DDType);
                // The same control-relative point is passed on to the detail view's hit test.
                m_HitInfo = getDetailHitInfo(detailGV, new Point(e.X, e.Y));


                // When either lookup fails, m_HitInfo becomes null, so no menu appears. m_ClickGV
                // and m_ClickRow then keep their earlier values.
                if (detailGV != null && m_HitInfo != null)
                {
                    m_ClickGV = detailGV;
                    m_ClickRow = detailGV.GetRow(m_HitInfo.RowHandle) as DataRowView;
                }
            }
            else if (m_DDType == DDType.DDProject)
            {
                m_HitInfo = hitMain;
            }
            else
            {
                m_HitInfo = hitMain;
            }

            // The menu is opened only after the hit state above has been updated, so DoShowMenu
            // works from this click.
            if (e.Button == MouseButtons.Right)
            {
                DoShowMenu();
            }

        }

        /// <summary>
        /// Shows nothing unless WillowAction.CheckLocalMode passes and a hit was recorded. It picks
        /// the view that matches m_DDType, with None falling back to projectView. A CustomMenu is
        /// built for that view and type, initialised with the hit, and shown at the hit point.
        /// </summary>
        private void DoShowMenu()
        {
            if (!WillowAction.CheckLocalMode()) return;
            GridHitInfo hitInfo = this.m_HitInfo;
            if (hitInfo == null) return;

            GridViewMenu gridViewMenu = null;
            if (m_DDType == DDType.DDProject)
            {
                gridViewMenu = new CustomMenu(this.projectView, m_DDType);
                gridViewMenu.Init(hitInfo);
                gridViewMenu.Show(hitInfo.HitPoint);
            }
            else if (m_DDType == DDType.DDRule)
            {
                gridViewMenu = new CustomMenu(this.ruleView, m_DDType);
                gridViewMenu.Init(hitInfo);
                gridViewMenu.Show(hitInfo.HitPoint);
            }
            else if (m_DDType == DDType.DDHost)
            {
                gridViewMenu = new CustomMenu(this.hostView, m_DDType);
                gridViewMenu.Init(hitInfo);
                gridViewMenu.Show(hitInfo.HitPoint);
            }
            else if (m_DDType == DDType.DDExten)
            {
                gridViewMenu = new CustomMenu(this.extenView, m_DDType);
                gridViewMenu.Init(hitInfo);
                gridViewMenu.Show(hitInfo.HitPoint);
            }
            else
            {
                gridViewMenu = new CustomMenu(this.projectView, m_DDType);
                gridViewMenu.Init(hitInfo);
                gridViewMenu.Show(hitInfo.HitPoint);
            }

        }

        /// <summary>
        /// PostEditor pushes a pending editor value into its cell, and UpdateCurrentRow commits the
        /// row to the DataSet. Both run before DataHandle.SaveXmlIfLocal so that an edit still in
        /// progress is part of the save.
        /// </summary>
        internal void SaveData()
        {
            gridControl1.FocusedView.PostEditor();
            gridControl1.FocusedView.UpdateCurrentRow();

            DataHandle.SaveXmlIfLocal();
        }

        /// <summary>
        /// Only swaps the local DataSet reference to DataHandle.DataDS; the grid's DataSource is
        /// not reassigned here. It then calls DataHandle.GetCheckedData and updates the owner's
        /// icon.
        /// </summary>
        internal void RefreshData()
        {
            m_ds = DataHandle.DataDS;
            DataHandle.GetCheckedData();
            if (MyWillow != null)
            {
                MyWillow.RefreshIcon();
            }
        }

        #endregion

        #region Form
        /// <summary>
        /// The notify icon is set up first, then data is loaded and bound. The look-and-feel
        /// settings change UserLookAndFeel.Default, which applies application-wide, before the
        /// toolbar glyphs are loaded.
        /// </summary>
        private void ProjectGrid_Load(object sender, EventArgs e)
        {
            Notify.InitNotifyIcon();
            InitData();

            //toolBar
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = "Lilian";
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetWindowsXPStyle();
            InitToolBar();
        }

        /// <summary>
        /// Looks up each toolbar glyph by resource name. The "as Image" cast gives a null glyph
        /// when the resource is not an Image.
        /// </summary>
        private void InitToolBar()
        {
            this.biRefresh.Glyph = Config.GetResourceByName("refresh") as System.Drawing.Image;
            this.biLocal.Glyph = Config.GetResourceByName("internet") as System.Drawing.Image;
            this.biCopyLocal.Glyph = Config.GetResourceByName("copy") as System.Drawing.Image;
            this.biConfig.Glyph = Config.GetResourceByName("config") as System.Drawing.Image;
            this.biUpdate.Glyph = Config.GetResourceByName("upgrade") as System.Drawing.Image;
            this.biClear.Glyph = Config.GetResourceByName("delete") as System.Drawing.Image;
            this.biReport.Glyph = Config.GetResourceByName("chart") as System.Drawing.Image;
            this.biFilter.Glyph = Config.GetResourceByName("find") as System.Drawing.Image;

            this.biExport.Glyph = Config.GetResourceByName("export") as System.Drawing.Image;
            this.biImport.Glyph = Config.GetResourceByName("import") as System.Drawing.Image;
            this.biHolder.Glyph = Config.GetResourceByName("edit") as System.Drawing.Image;
        }

        /// <summary>
        /// Attached to both enabledCheckEdit (the Enabled columns of the three detail views) and
        /// projectCheckEdit. It commits a checkbox toggle to the DataSet at once, instead of
        /// waiting for focus to leave the cell.
        /// </summary>
        private void enabledCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            gridControl1.FocusedView.PostEditor();
            gridControl1.FocusedView.UpdateCurrentRow();
        }

        /// <summary>
        /// Replaces relation names with captions by substring test, and the first match wins.
        /// "Host" is checked before "Rule" and "Exten". For example, "Project_OverrideHost" becomes
        /// "Host List:" and "Project_ResponseRule" becomes "Rule List:". Any other name is left
        /// unchanged.
        /// </summary>
        private void projectView_MasterRowGetRelationDisplayCaption(object sender, MasterRowGetRelationNameEventArgs e)
        {
            int index;
            index = e.RelationName.IndexOf("Host");
            if (index != -1)
            {
                e.RelationName = "Host List:";
                return;
            }

            index = e.RelationName.IndexOf("Rule");
            if (index != -1)
            {
                e.RelationName = "Rule List:";
                return;
            }

            index = e.RelationName.IndexOf("Exten");
            if (index != -1)
            {
                e.RelationName = "Extention:";
                return;
            }
        }

        #endregion

        /// <summary>
        /// Dragged sessions and files are accepted as Copy, and a DataRowView from a row drag
        /// inside the grid is accepted as Move. Everything else is rejected.
        /// </summary>
        private void gridControl1_DragOver(object sender, DragEventArgs e)
        {
            if(e.Data.GetDataPresent("Fiddler.Session[]") ||
                e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent(typeof(DataRowView)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// The drop point arrives in screen coordinates and is converted to grid-client coordinates
        /// for the hit tests. For files, directories are skipped, .saz files are reported as an
        /// error, and every other file becomes one response rule. A dragged row is passed to
        /// KeyControl together with the row it was dropped on. Otherwise the data is treated as a
        /// session array.
        /// </summary>
        private void gridControl1_DragDrop(object sender, DragEventArgs e)
        {
            Point p = gridControl1.PointToClient(new Point(e.X, e.Y));
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                foreach (string path in filenames)
                {
                    if (!System.IO.Directory.Exists(path))
                    {
                        if (path.EndsWith(".saz", StringComparison.OrdinalIgnoreCase))
                        {
                            YUExceptionHandler.HandlerErr(new Exception("暂时不支持saz格式的文件！"));
                        }
                        else
                        {
                            AddRule(path, p);
                        }
                    }
                }
                // Returns here so that a file drop never reaches the row and session branches.
                return;
            }

            if (e.Data.GetDataPresent(typeof(DataRowView)))
            {
                // Uses the focused view, which is the view the row drag started in, because the
                // press focused it. The drop only counts when it lands on a row of that view.
                GridView view = gridControl1.FocusedView as GridView;
                GridHitInfo info = view.CalcHitInfo(p.X, p.Y);

                if (info.InRow)
                {
                    DataRowView rowSrc = e.Data.GetData(typeof(DataRowView)) as DataRowView;
                    DataRow rowDst = view.GetDataRow(info.RowHandle);

                    // The source and target rows and the "Project_Id" column name are passed to
                    // KeyControl.ExchangeItemOrder.
                    KeyControl.ExchangeItemOrder(rowSrc.Row, rowDst, "Project_Id");
                }
            }
            else
            {
                #region Sessions
                Fiddler.Session[] oSessions = (Fiddler.Session[])e.Data.GetData("Fiddler.Session[]");
                // A missing or empty session array adds nothing.
                if (oSessions == null || oSessions.Length < 1)
                {
                    return;
                }

                AddRule(oSessions, p);
                #endregion
            }
        }

        /// <summary>
        /// A press with any modifier key held never starts a drag, which leaves Ctrl/Shift clicks
        /// to multi-select. Only a left-button press on a data row (handle of 0 or more) is
        /// recorded.
        /// </summary>
        private void gridView_MouseDown(object sender, MouseEventArgs e)
        {
            GridView gridView = sender as GridView;
            downHitInfo = null;
            GridHitInfo hitInfo = gridView.CalcHitInfo(new Point(e.X, e.Y));
            int modifiers = (int)Control.ModifierKeys;
            if (modifiers != 0) {
                return;
            }
            if (e.Button == MouseButtons.Left && hitInfo.RowHandle >= 0) {
                downHitInfo = hitInfo;
            }
        }

        /// <summary>
        /// A drag begins only when the pointer leaves a rectangle the size of
        /// SystemInformation.DragSize, centred on the press point. For example, with a 4x4 drag
        /// size and a press at (100,50), the rectangle starts at (98,48) and covers x 98..101, so
        /// moving to (102,50) starts the drag. The row object, a DataRowView in these views, is the
        /// payload that DragOver and DragDrop look for.
        /// </summary>
        private void gridView_MouseMove(object sender, MouseEventArgs e)
        {
            GridView gridView = sender as GridView;
            if (e.Button == MouseButtons.Left && downHitInfo != null) {
                Size dragSize = SystemInformation.DragSize;
                Rectangle dragRect = new Rectangle(new Point(downHitInfo.HitPoint.X - dragSize.Width / 2, downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);

                if (!dragRect.Contains(new Point(e.X, e.Y))) {
                    object row = gridView.GetRow(downHitInfo.RowHandle);

                    gridView.GridControl.DoDragDrop(row, DragDropEffects.Move);
                    // DoDragDrop returns once the drop finishes. Clearing the press info and
                    // marking the event handled stops the grid from also treating the move as a
                    // selection drag.
                    downHitInfo = null;
                    DXMouseEventArgs.GetMouseArgs(e).Handled = true;
                }
            }
        }


        /// <summary>
        /// Keyboard handling for every view is delegated to KeyControl.
        /// </summary>
        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            KeyControl.HandleKeyDown(e);
        }

        /// <summary>
        /// A double-click anywhere in the grid is passed to KeyControl.EditItem.
        /// </summary>
        private void gridControl1_DoubleClick(object sender, EventArgs e)
        {
            KeyControl.EditItem();
        }

        #region Action

        /// <summary>
        /// Adds one response rule that serves the given file. The target project is the master row
        /// under p, or the focused project row when the drop missed a row. The default Match is a
        /// REGEX rule ending in the URL-path-encoded file name, escaped by Config.RegExEscape. The
        /// inline options (?insx) make it case-insensitive, explicit-capture, single-line and
        /// whitespace-ignoring. A rule returned by DataHandle.GetAddRuleData replaces that Match.
        /// The Action is the full path. Errors are reported and the method returns false.
        /// </summary>
        private bool AddRule(string sFileName, Point p)
        {
            if (sFileName == null || !File.Exists(sFileName)) return false;

            try
            {
                GridHitInfo info = projectView.CalcHitInfo(p);
                if (info == null) return false;

                int iHandle = projectView.FocusedRowHandle;
                if (info.RowHandle >= 0) iHandle = info.RowHandle;
                DataRow projectRow = projectView.GetDataRow(iHandle);
                // GetDataRow gives null when there is no project row for the handle, for example
                // in an empty list, so the user is told to create a project first.
                if (projectRow == null)
                {
                    YUExceptionHandler.HandlerErr(new Exception("项目列表为空，请新建项目后再添加！"));
                    return false;
                }

                string sFileNameUrlEncode = System.Web.HttpUtility.UrlPathEncode(Path.GetFileName(sFileName));
                string sMatch = string.Format("REGEX:(?insx).*{0}", Config.RegExEscape(sFileNameUrlEncode, false, true));
                RuleData rd = DataHandle.GetAddRuleData(AddRuleType.File, sFileName);
                if(rd != null)
                {
                    sMatch = rd.Match;
                }
                DataRow ruleRow = m_ds.Tables["ResponseRule"].NewRow();
                ruleRow["Match"] = sMatch;
                ruleRow["Action"] = sFileName;
                ruleRow["Project_Id"] = projectRow["Project_Id"];
                ruleRow["Enabled"] = true;
                // After the row is added, the project's rule detail is expanded so the new rule is
                // visible.
                m_ds.Tables["ResponseRule"].Rows.Add(ruleRow);

                ruleView.RefreshData();
                projectView.ExpandMasterRow(iHandle, (int)LevelRelationType.ResponseRule);
                return true;
            }
            catch (Exception ex)
            {
                YUExceptionHandler.HandlerErr(ex);
                return false;
            }
        }

        /// <summary>
        /// Adds one row per session, skipping CONNECT tunnels and sessions without a response. The
        /// target project is chosen as in the file overload. Match is always the session's full
        /// URL. The detail level then expanded matches the table the rows went into.
        /// </summary>
        private bool AddRule(Fiddler.Session[] oSessions, Point p)
        {
            if (oSessions == null) return false;

            try
            {
                GridHitInfo info = projectView.CalcHitInfo(p);
                if (info == null) return false;

                int iHandle = projectView.FocusedRowHandle;
                if (info.RowHandle >= 0) iHandle = info.RowHandle;
                DataRow projectRow = projectView.GetDataRow(iHandle);
                if (projectRow == null)
                {
                    YUExceptionHandler.HandlerErr(new Exception("项目列表为空，请新建项目后再添加！"));
                    return false;
                }

                int iType = 0;
                DataTable dt;
                DataRow row;

                // The target table is chosen by the focused view at drop time, not by the drop
                // position. Extension rows get an empty Action.
                if (this.gridControl1.FocusedView.Name == this.extenView.Name)
                {
                    iType = (int)LevelRelationType.Extension;
                    dt = m_ds.Tables["Extension"];
                    foreach (Fiddler.Session oSession in oSessions)
                    {
                        if (!oSession.HTTPMethodIs("CONNECT")
                            && oSession.bHasResponse
                            && oSession.oResponse != null)
                        {
                            string m, a;
                            m = oSession.fullUrl;
                            a = string.Empty;

                            row = dt.NewRow();
                            row["Match"] = m;
                            row["Action"] = a;
                            row["Project_Id"] = projectRow["Project_Id"];
                            row["Enabled"] = true;
                            dt.Rows.Add(row);
                        }
                    }
                }
                else
                {
                    iType = (int)LevelRelationType.ResponseRule;
                    dt = m_ds.Tables["ResponseRule"];
                    foreach (Fiddler.Session oSession in oSessions)
                    {
                        if (!oSession.HTTPMethodIs("CONNECT")
                            && oSession.bHasResponse
                            && oSession.oResponse != null)
                        {
                            string m, a;
                            m = oSession.fullUrl;
                            // The default Action is built from the response code and session id,
                            // for example "*200-SESSION_15" for a 200 response on session 15. An
                            // Action from DataHandle.GetAddRuleData for the same URL takes its
                            // place.
                            a = string.Format("*{0}-SESSION_{1}", oSession.responseCode, oSession.id);
                            //判断是否此规则已存在
                            RuleData rd = DataHandle.GetAddRuleData(AddRuleType.URL, oSession.fullUrl);
                            if(rd != null)
                            {
                                a = rd.Action;
                            }

                            row = dt.NewRow();
                            row["Match"] = m;
                            row["Action"] = a;
                            row["Project_Id"] = projectRow["Project_Id"];
                            row["Enabled"] = true;
                            dt.Rows.Add(row);
                        }
                    }
                }

                ruleView.RefreshData();
                projectView.ExpandMasterRow(iHandle, iType);

                return true;
            }
            catch (Exception ex)
            {
                YUExceptionHandler.HandlerErr(ex);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Makes the selected combo entry the current user name in DataHandle.
        /// </summary>
        private void userComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            DataHandle.CurUserName = (sender as ComboBoxEdit).SelectedItem.ToString();
        }

        /// <summary>
        /// Flips between local and net mode. Local mode disables the user list and Refresh, enables
        /// Copy and Clear, makes the detail Enabled checkboxes editable and resets the user to the
        /// default. Net mode does the reverse, restores the previous user, and fills the user combo
        /// only when it is still empty.
        /// </summary>
        private void biLocal_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DataHandle.IsLocal = !DataHandle.IsLocal;

            if (DataHandle.IsLocal)
            {
                this.biUserItem.Enabled = false;
                this.biRefresh.Enabled = false;
                this.biCopyLocal.Enabled = true;
                this.biClear.Enabled = true;
                // enabledCheckEdit is shared by the three detail Enabled columns, so this locks or
                // unlocks all of them at once. projectCheckEdit is not affected.
                this.enabledCheckEdit.ReadOnly = false;

                DataHandle.CurUserName = DataHandle.DefUserName;
            }
            else
            {
                this.biUserItem.Enabled = true;
                this.biRefresh.Enabled = true;
                this.biCopyLocal.Enabled = false;
                this.biClear.Enabled = false;
                this.enabledCheckEdit.ReadOnly = true;

                DataHandle.CurUserName = DataHandle.PreUserName;

                // The combo is filled only the first time net mode finds it empty; later switches
                // keep the existing items.
                string[] items = UserData.GetUserItems();
                if (this.userComboBox.Items.Count == 0 && 
                    items != null && items.Length > 0)
                {
                    this.userComboBox.Items.AddRange(items);
                }
            }
        }

        private void biCopyLocal_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            WillowAction.CopyLocalToNet();
        }

        private void biHolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            EditHolder holder = new EditHolder();
            holder.Show();
        }

        private void biImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Offers package and config files; the chosen path is passed to
            // WillowAction.ImportProject.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Willow package (*.wpkg)|*.wpkg|Willow config (*.wcnf)|*.wcnf";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                WillowAction.ImportProject(ofd.FileName);
            }
        }

        private void biExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Yes exports a config file chosen through a save dialog with the flag true. No
            // exports a package into a chosen folder with the flag false.
            if (MessageBox.Show("Click [YES] to export config\nClick [NO] to export package.", "Export", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Willow config (*.wcnf)|*.wcnf";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    WillowAction.ExportProject(sfd.FileName, true);
                }
            }
            else
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                fbd.Description = "Export to ...";
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    WillowAction.ExportProject(fbd.SelectedPath, false);
                }
            }
        }

        private void biClear_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            WillowAction.ClearNetData();
        }

        private void biConfig_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            WillowAction.ShowConfig();
        }

        private void biUpdate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            WillowAction.UpdateWillow();
        }

        private void biRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The user list is rebuilt from UserData on every click before DataHandle reloads the
            // data.
            this.userComboBox.Items.Clear();
            string[] items = UserData.GetUserItems();
            if (this.userComboBox.Items.Count == 0 &&
                items != null && items.Length > 0)
            {
                this.userComboBox.Items.AddRange(items);
            }

            DataHandle.RefreshData();
        }

        private void biReport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The report form is modal and is disposed after it closes.
            frmReport frReport = new frmReport();
            frReport.ShowDialog();
            frReport.Dispose();
        }

        private void biCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // The toolbar's Enabled checkbox goes through WillowAction.EnabledWillow, and the
            // owner's icon is then refreshed to match.
            WillowAction.EnabledWillow();
            if (MyWillow != null)
            {
                MyWillow.RefreshIcon();
            }
        }

        private void biFilter_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The filter form is modal and is disposed after it closes.
            frmFilter frFilter = new frmFilter();
            frFilter.ShowDialog();
            frFilter.Dispose();
        }

        /// <summary>
        /// Custom-paints only the extension Action column. It parses the cell text into an
        /// ExActionList and draws each present setting from left to right as a 16x16 icon. The next
        /// item starts 17 pixels further on. Delay, host and header values also draw their text
        /// after the icon, followed by 17 more pixels of gap. The header-replace entries reuse the
        /// trickle-delay icons. Because e.Handled is always set, the default text is never drawn,
        /// even when no key matched.
        /// </summary>
        private void extenView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.Name != "gcExAction")
            {
                return;
            }

            ExActionList actionList = ExActionList.Parse(e.CellValue.ToString());
            
            string overrideHost = actionList.GetValueByKey("x-overrideHost");
            string requestTrickleDelay = actionList.GetValueByKey("request-trickle-delay");
            string responseTrickleDelay = actionList.GetValueByKey("response-trickle-delay");
            string breakRequest = actionList.GetValueByKey("x-breakrequest");
            string breakResponse = actionList.GetValueByKey("x-breakresponse");

            string replaceRequestHeader = actionList.GetValueByKey("x-replace-request-header");
            string replaceResponseHeader = actionList.GetValueByKey("x-replace-response-header");

            // Running x offset inside the cell. For example, a request delay "500" measured 20
            // pixels wide draws its icon at 0 and its text at 17, and the next item starts at 17 +
            // 20 + 17 = 54.
            int imageX = 0;
            Rectangle bound = e.Bounds;

            
            if (requestTrickleDelay != string.Empty)
            {
                e.Graphics.DrawImage(Config.GetResourceByName("request-trickle-delay") as System.Drawing.Image, new Rectangle(bound.X + imageX, bound.Y, 16, 16));
                // Text is measured with a width limit of 100 for the delay values and 200 for the
                // others; the measured size is also the text's drawing rectangle.
                SizeF sizeTextF = e.Appearance.CalcTextSize(e.Graphics, requestTrickleDelay, 100);
                imageX += 17;
                e.Graphics.DrawString(requestTrickleDelay
                    , e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache)
                    , new Rectangle(bound.X + imageX, bound.Y, (int)sizeTextF.Width, (int)sizeTextF.Height)
                    , e.Appearance.GetStringFormat());
                imageX += (int)sizeTextF.Width + 17;
            }

            if (responseTrickleDelay != string.Empty)
            {
                e.Graphics.DrawImage(Config.GetResourceByName("response-trickle-delay") as System.Drawing.Image, new Rectangle(bound.X + imageX, bound.Y, 16, 16));
                SizeF sizeTextF = e.Appearance.CalcTextSize(e.Graphics, responseTrickleDelay, 100);
                imageX += 17;
                e.Graphics.DrawString(responseTrickleDelay
                    , e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache)
                    , new Rectangle(bound.X + imageX, bound.Y, (int)sizeTextF.Width, (int)sizeTextF.Height)
                    , e.Appearance.GetStringFormat());
                imageX += (int)sizeTextF.Width + 17;
            }

            if (overrideHost != string.Empty)
            {
                e.Graphics.DrawImage(Config.GetResourceByName("x-overrideHost") as System.Drawing.Image, new Rectangle(bound.X + imageX, bound.Y, 16, 16));
                SizeF sizeTextF = e.Appearance.CalcTextSize(e.Graphics, overrideHost, 200);
                imageX += 17;
                e.Graphics.DrawString(overrideHost
                    , e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache)
                    , new Rectangle(bound.X + imageX, bound.Y, (int)sizeTextF.Width, (int)sizeTextF.Height)
                    , e.Appearance.GetStringFormat());
                imageX += (int)sizeTextF.Width + 17;
            }

            // The break flags draw only an icon, and they are tested with IsNullOrEmpty rather
            // than compared to string.Empty.
            if (string.IsNullOrEmpty(breakRequest) == false)
            {
                e.Graphics.DrawImage(Config.GetResourceByName("x-breakrequest") as System.Drawing.Image, new Rectangle(bound.X + imageX, bound.Y, 16, 16));
                imageX += 17;
            }

            if (string.IsNullOrEmpty(breakResponse) == false)
            {
                e.Graphics.DrawImage(Config.GetResourceByName("x-breakresponse") as System.Drawing.Image, new Rectangle(bound.X + imageX, bound.Y, 16, 16));
                imageX += 17;
            }

            if (replaceRequestHeader != string.Empty)
            {
                e.Graphics.DrawImage(Config.GetResourceByName("request-trickle-delay") as System.Drawing.Image, new Rectangle(bound.X + imageX, bound.Y, 16, 16));
                SizeF sizeTextF = e.Appearance.CalcTextSize(e.Graphics, replaceRequestHeader, 200);
                imageX += 17;
                e.Graphics.DrawString(replaceRequestHeader
                    , e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache)
                    , new Rectangle(bound.X + imageX, bound.Y, (int)sizeTextF.Width, (int)sizeTextF.Height)
                    , e.Appearance.GetStringFormat());
                imageX += (int)sizeTextF.Width + 17;
            }

            if (replaceResponseHeader != string.Empty)
            {
                e.Graphics.DrawImage(Config.GetResourceByName("response-trickle-delay") as System.Drawing.Image, new Rectangle(bound.X + imageX, bound.Y, 16, 16));
                SizeF sizeTextF = e.Appearance.CalcTextSize(e.Graphics, replaceResponseHeader, 200);
                imageX += 17;
                e.Graphics.DrawString(replaceResponseHeader
                    , e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache)
                    , new Rectangle(bound.X + imageX, bound.Y, (int)sizeTextF.Width, (int)sizeTextF.Height)
                    , e.Appearance.GetStringFormat());
                imageX += (int)sizeTextF.Width + 17;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Only in local mode, and only for the Action column. A "merge" icon followed by the
        /// action text is drawn when the row's willowData is non-blank or its Match starts with
        /// "combo", ignoring case. Every other cell keeps the grid's default drawing, because
        /// e.Handled stays false. The ResponseRule table is expected to have a willowData column,
        /// since it is read unguarded.
        /// </summary>
        private void ruleView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            
            if (DataHandle.IsLocal == false || e.Column.Name != "Action")
            {
                return;
            }
            string action = e.CellValue.ToString();
            int imageX = 0;

            DataRow curDataRow = e.Column.View.GetDataRow(e.RowHandle);
            string sExButton = curDataRow["willowData"].ToString().Trim();
            string match = curDataRow["Match"].ToString();
            Rectangle bound = e.Bounds;
            if (!string.IsNullOrEmpty(sExButton) || match.StartsWith("combo", StringComparison.CurrentCultureIgnoreCase))
            {
                e.Graphics.DrawImage(Config.GetResourceByName("merge") as System.Drawing.Image, new Rectangle(bound.X + imageX, bound.Y, 16, 16));
                imageX += 17;

                e.Graphics.DrawString(action
                    , e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache)
                    , bound.X + imageX, bound.Y);

                e.Handled = true;
            }
        }
    }

}
