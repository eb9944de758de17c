namespace QualeTor
{
    partial class ProjectGrid
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode2 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode3 = new DevExpress.XtraGrid.GridLevelNode();
            this.ruleView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.Rule_Enabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.enabledCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.Action = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Match = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Rule_Order = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProjectID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.hostView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.Host_Enabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Host_IP = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Host_Name = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Host_ProjectID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Host_Order = new DevExpress.XtraGrid.Columns.GridColumn();
            this.extenView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcEXEnabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcExMatch = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcExAction = new DevExpress.XtraGrid.Columns.GridColumn();
            this.projectView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.Project_Enabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.projectCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.Project = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.toolBar = new DevExpress.XtraBars.Bar();
            this.biIsChecked = new DevExpress.XtraBars.BarEditItem();
            this.biCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.biUserItem = new DevExpress.XtraBars.BarEditItem();
            this.userComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.biLocal = new DevExpress.XtraBars.BarButtonItem();
            this.biRefresh = new DevExpress.XtraBars.BarLargeButtonItem();
            this.biCopyLocal = new DevExpress.XtraBars.BarButtonItem();
            this.biClear = new DevExpress.XtraBars.BarLargeButtonItem();
            this.biFilter = new DevExpress.XtraBars.BarLargeButtonItem();
            this.biReport = new DevExpress.XtraBars.BarLargeButtonItem();
            this.biConfig = new DevExpress.XtraBars.BarButtonItem();
            this.biUpdate = new DevExpress.XtraBars.BarButtonItem();
            this.menuBar = new DevExpress.XtraBars.Bar();
            this.statusBar = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barMdiChildrenListItem1 = new DevExpress.XtraBars.BarMdiChildrenListItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.biExport = new DevExpress.XtraBars.BarButtonItem();
            this.biImport = new DevExpress.XtraBars.BarButtonItem();
            this.biHolder = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.ruleView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.enabledCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hostView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.extenView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.biCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // ruleView
            // 
            this.ruleView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.Rule_Enabled,
            this.Action,
            this.Match,
            this.ProjectID,
            this.Rule_Order});
            this.ruleView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.ruleView.GridControl = this.gridControl1;
            this.ruleView.Name = "ruleView";
            this.ruleView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
            this.ruleView.OptionsCustomization.AllowColumnMoving = false;
            this.ruleView.OptionsCustomization.AllowFilter = false;
            this.ruleView.OptionsCustomization.AllowGroup = false;
            this.ruleView.OptionsCustomization.AllowQuickHideColumns = false;
            this.ruleView.OptionsMenu.EnableColumnMenu = false;
            this.ruleView.OptionsMenu.EnableFooterMenu = false;
            this.ruleView.OptionsMenu.EnableGroupPanelMenu = false;
            this.ruleView.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.ruleView.OptionsNavigation.AutoFocusNewRow = true;
            this.ruleView.OptionsSelection.MultiSelect = true;
            this.ruleView.OptionsView.ShowGroupPanel = false;
            this.ruleView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseDown);
            this.ruleView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseMove);
            this.ruleView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.ruleView_CustomDrawCell);
            // 
            // Rule_Enabled
            // 
            this.Rule_Enabled.Caption = "Enabled";
            this.Rule_Enabled.ColumnEdit = this.enabledCheckEdit;
            this.Rule_Enabled.FieldName = "Enabled";
            this.Rule_Enabled.MaxWidth = 55;
            this.Rule_Enabled.Name = "Rule_Enabled";
            this.Rule_Enabled.OptionsColumn.FixedWidth = true;
            this.Rule_Enabled.Visible = true;
            this.Rule_Enabled.VisibleIndex = 0;
            this.Rule_Enabled.Width = 55;
            // 
            // enabledCheckEdit
            // 
            this.enabledCheckEdit.AutoHeight = false;
            this.enabledCheckEdit.Name = "enabledCheckEdit";
            this.enabledCheckEdit.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            this.enabledCheckEdit.ValueGrayed = false;
            this.enabledCheckEdit.CheckedChanged += new System.EventHandler(this.enabledCheckEdit_CheckedChanged);
            // 
            // Action
            // 
            this.Action.Caption = "Action";
            this.Action.FieldName = "Action";
            this.Action.Name = "Action";
            this.Action.OptionsColumn.AllowEdit = false;
            this.Action.OptionsColumn.AllowFocus = false;
            this.Action.Visible = true;
            this.Action.VisibleIndex = 2;
            this.Action.Width = 406;
            // 
            // Match
            // 
            this.Match.Caption = "Match";
            this.Match.FieldName = "Match";
            this.Match.Name = "Match";
            this.Match.OptionsColumn.AllowEdit = false;
            this.Match.OptionsColumn.AllowFocus = false;
            this.Match.Visible = true;
            this.Match.VisibleIndex = 1;
            this.Match.Width = 401;
            // 
            // ProjectID
            // 
            this.ProjectID.Caption = "ProjectID";
            this.ProjectID.FieldName = "Project_Id";
            this.ProjectID.Name = "ProjectID";
            this.ProjectID.OptionsColumn.AllowEdit = false;
            this.ProjectID.OptionsColumn.AllowFocus = false;
            // 
            // Rule_Order
            // 
            this.Rule_Order.Caption = "Order";
            this.Rule_Order.FieldName = "Order";
            this.Rule_Order.Name = "Rule_Order";
            this.Rule_Order.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            this.Rule_Order.OptionsColumn.AllowEdit = false;
            this.Rule_Order.OptionsColumn.AllowFocus = false;
            // 
            // gridControl1
            // 
            this.gridControl1.AllowDrop = true;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gridControl1.EmbeddedNavigator.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridControl1.EmbeddedNavigator.Appearance.Options.UseFont = true;
            this.gridControl1.EmbeddedNavigator.Buttons.Append.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.Edit.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.NextPage.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.PrevPage.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.Remove.Visible = false;
            this.gridControl1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gridLevelNode1.LevelTemplate = this.ruleView;
            gridLevelNode1.RelationName = "Project_ResponseRule";
            gridLevelNode2.LevelTemplate = this.hostView;
            gridLevelNode2.RelationName = "Project_OverrideHost";
            gridLevelNode3.LevelTemplate = this.extenView;
            gridLevelNode3.RelationName = "Project_Extension";
            this.gridControl1.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1,
            gridLevelNode2,
            gridLevelNode3});
            this.gridControl1.Location = new System.Drawing.Point(0, 49);
            this.gridControl1.MainView = this.projectView;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.enabledCheckEdit,
            this.projectCheckEdit});
            this.gridControl1.ShowOnlyPredefinedDetails = true;
            this.gridControl1.Size = new System.Drawing.Size(883, 329);
            this.gridControl1.TabIndex = 4;
            this.gridControl1.UseEmbeddedNavigator = true;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.hostView,
            this.extenView,
            this.projectView,
            this.ruleView});
            this.gridControl1.DragOver += new System.Windows.Forms.DragEventHandler(this.gridControl1_DragOver);
            this.gridControl1.DoubleClick += new System.EventHandler(this.gridControl1_DoubleClick);
            this.gridControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridControl1_MouseUp);
            this.gridControl1.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridControl1_DragDrop);
            this.gridControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridControl1_KeyDown);
            // 
            // hostView
            // 
            this.hostView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.Host_Enabled,
            this.Host_IP,
            this.Host_Name,
            this.Host_ProjectID,
            this.Host_Order});
            this.hostView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.hostView.GridControl = this.gridControl1;
            this.hostView.Name = "hostView";
            this.hostView.OptionsCustomization.AllowColumnMoving = false;
            this.hostView.OptionsCustomization.AllowFilter = false;
            this.hostView.OptionsCustomization.AllowGroup = false;
            this.hostView.OptionsCustomization.AllowQuickHideColumns = false;
            this.hostView.OptionsMenu.EnableColumnMenu = false;
            this.hostView.OptionsMenu.EnableFooterMenu = false;
            this.hostView.OptionsMenu.EnableGroupPanelMenu = false;
            this.hostView.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.hostView.OptionsNavigation.AutoFocusNewRow = true;
            this.hostView.OptionsSelection.MultiSelect = true;
            this.hostView.OptionsView.ShowGroupPanel = false;
            this.hostView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseDown);
            this.hostView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseMove);
            // 
            // Host_Enabled
            // 
            this.Host_Enabled.Caption = "Enabled";
            this.Host_Enabled.ColumnEdit = this.enabledCheckEdit;
            this.Host_Enabled.FieldName = "Enabled";
            this.Host_Enabled.Name = "Host_Enabled";
            this.Host_Enabled.OptionsColumn.FixedWidth = true;
            this.Host_Enabled.Visible = true;
            this.Host_Enabled.VisibleIndex = 0;
            this.Host_Enabled.Width = 55;
            // 
            // Host_IP
            // 
            this.Host_IP.Caption = "IP";
            this.Host_IP.FieldName = "IP";
            this.Host_IP.Name = "Host_IP";
            this.Host_IP.OptionsColumn.AllowEdit = false;
            this.Host_IP.OptionsColumn.AllowFocus = false;
            this.Host_IP.OptionsColumn.FixedWidth = true;
            this.Host_IP.Visible = true;
            this.Host_IP.VisibleIndex = 1;
            this.Host_IP.Width = 160;
            // 
            // Host_Name
            // 
            this.Host_Name.Caption = "Domain";
            this.Host_Name.FieldName = "Name";
            this.Host_Name.Name = "Host_Name";
            this.Host_Name.OptionsColumn.AllowEdit = false;
            this.Host_Name.OptionsColumn.AllowFocus = false;
            this.Host_Name.Visible = true;
            this.Host_Name.VisibleIndex = 2;
            this.Host_Name.Width = 200;
            // 
            // Host_ProjectID
            // 
            this.Host_ProjectID.Caption = "ProjectID";
            this.Host_ProjectID.FieldName = "OverrideHost_Id";
            this.Host_ProjectID.Name = "Host_ProjectID";
            this.Host_ProjectID.OptionsColumn.AllowEdit = false;
            this.Host_ProjectID.OptionsColumn.AllowFocus = false;
            // 
            // Host_Order
            // 
            this.Host_Order.Caption = "Order";
            this.Host_Order.FieldName = "Order";
            this.Host_Order.Name = "Host_Order";
            this.Host_Order.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            this.Host_Order.OptionsColumn.AllowEdit = false;
            this.Host_Order.OptionsColumn.AllowFocus = false;
            // 
            // extenView
            // 
            this.extenView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcEXEnabled,
            this.gcExMatch,
            this.gcExAction});
            this.extenView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.extenView.GridControl = this.gridControl1;
            this.extenView.Name = "extenView";
            this.extenView.OptionsCustomization.AllowColumnMoving = false;
            this.extenView.OptionsCustomization.AllowFilter = false;
            this.extenView.OptionsCustomization.AllowGroup = false;
            this.extenView.OptionsCustomization.AllowQuickHideColumns = false;
            this.extenView.OptionsMenu.EnableColumnMenu = false;
            this.extenView.OptionsMenu.EnableFooterMenu = false;
            this.extenView.OptionsMenu.EnableGroupPanelMenu = false;
            this.extenView.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.extenView.OptionsNavigation.AutoFocusNewRow = true;
            this.extenView.OptionsSelection.MultiSelect = true;
            this.extenView.OptionsView.ShowGroupPanel = false;
            this.extenView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseDown);
            this.extenView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseMove);
            this.extenView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.extenView_CustomDrawCell);
            // 
            // gcEXEnabled
            // 
            this.gcEXEnabled.Caption = "Enabled";
            this.gcEXEnabled.ColumnEdit = this.enabledCheckEdit;
            this.gcEXEnabled.FieldName = "Enabled";
            this.gcEXEnabled.Name = "gcEXEnabled";
            this.gcEXEnabled.OptionsColumn.FixedWidth = true;
            this.gcEXEnabled.Visible = true;
            this.gcEXEnabled.VisibleIndex = 0;
            this.gcEXEnabled.Width = 55;
            // 
            // gcExMatch
            // 
            this.gcExMatch.Caption = "Match";
            this.gcExMatch.FieldName = "Match";
            this.gcExMatch.Name = "gcExMatch";
            this.gcExMatch.OptionsColumn.AllowEdit = false;
            this.gcExMatch.OptionsColumn.AllowFocus = false;
            this.gcExMatch.Visible = true;
            this.gcExMatch.VisibleIndex = 1;
            // 
            // gcExAction
            // 
            this.gcExAction.Caption = "Action";
            this.gcExAction.FieldName = "Action";
            this.gcExAction.Name = "gcExAction";
            this.gcExAction.OptionsColumn.AllowEdit = false;
            this.gcExAction.OptionsColumn.AllowFocus = false;
            this.gcExAction.Visible = true;
            this.gcExAction.VisibleIndex = 2;
            // 
            // projectView
            // 
            this.projectView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.Project_Enabled,
            this.Project,
            this.ID});
            this.projectView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.projectView.GridControl = this.gridControl1;
            this.projectView.Name = "projectView";
            this.projectView.OptionsCustomization.AllowColumnMoving = false;
            this.projectView.OptionsCustomization.AllowFilter = false;
            this.projectView.OptionsCustomization.AllowGroup = false;
            this.projectView.OptionsCustomization.AllowQuickHideColumns = false;
            this.projectView.OptionsDetail.SmartDetailExpandButtonMode = DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.CheckDefaultDetail;
            this.projectView.OptionsMenu.EnableColumnMenu = false;
            this.projectView.OptionsMenu.EnableFooterMenu = false;
            this.projectView.OptionsMenu.EnableGroupPanelMenu = false;
            this.projectView.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.projectView.OptionsNavigation.AutoFocusNewRow = true;
            this.projectView.OptionsSelection.MultiSelect = true;
            this.projectView.OptionsView.ShowGroupPanel = false;
            this.projectView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.Project, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.projectView.MasterRowGetRelationDisplayCaption += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.projectView_MasterRowGetRelationDisplayCaption);
            // 
            // Project_Enabled
            // 
            this.Project_Enabled.Caption = "Enabled";
            this.Project_Enabled.ColumnEdit = this.projectCheckEdit;
            this.Project_Enabled.FieldName = "Enabled";
            this.Project_Enabled.Name = "Project_Enabled";
            this.Project_Enabled.OptionsColumn.FixedWidth = true;
            this.Project_Enabled.Visible = true;
            this.Project_Enabled.VisibleIndex = 0;
            this.Project_Enabled.Width = 70;
            // 
            // projectCheckEdit
            // 
            this.projectCheckEdit.AllowFocused = false;
            this.projectCheckEdit.AutoHeight = false;
            this.projectCheckEdit.Name = "projectCheckEdit";
            this.projectCheckEdit.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            this.projectCheckEdit.ValueGrayed = "False";
            this.projectCheckEdit.CheckedChanged += new System.EventHandler(this.enabledCheckEdit_CheckedChanged);
            // 
            // Project
            // 
            this.Project.Caption = "Project";
            this.Project.CustomizationCaption = "project";
            this.Project.FieldName = "Name";
            this.Project.Name = "Project";
            this.Project.OptionsColumn.AllowEdit = false;
            this.Project.OptionsColumn.AllowFocus = false;
            this.Project.Visible = true;
            this.Project.VisibleIndex = 1;
            this.Project.Width = 725;
            // 
            // ID
            // 
            this.ID.Caption = "ID";
            this.ID.FieldName = "Project_Id";
            this.ID.Name = "ID";
            this.ID.OptionsColumn.AllowEdit = false;
            this.ID.OptionsColumn.AllowFocus = false;
            this.ID.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.toolBar,
            this.menuBar,
            this.statusBar});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.biExport,
            this.biImport,
            this.biHolder,
            this.biConfig,
            this.biUserItem,
            this.biCopyLocal,
            this.biLocal,
            this.biRefresh,
            this.biClear,
            this.biIsChecked,
            this.barEditItem1,
            this.barMdiChildrenListItem1,
            this.barButtonItem1,
            this.biFilter,
            this.biReport,
            this.biUpdate});
            this.barManager.MainMenu = this.menuBar;
            this.barManager.MaxItemId = 20;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.userComboBox,
            this.biCheckEdit,
            this.repositoryItemTextEdit1});
            this.barManager.StatusBar = this.statusBar;
            // 
            // toolBar
            // 
            this.toolBar.BarName = "Tools";
            this.toolBar.DockCol = 0;
            this.toolBar.DockRow = 1;
            this.toolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.toolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.biIsChecked, "", false, true, true, 20),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.biUserItem, "", true, true, true, 76),
            new DevExpress.XtraBars.LinkPersistInfo(this.biLocal),
            new DevExpress.XtraBars.LinkPersistInfo(this.biRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.biCopyLocal),
            new DevExpress.XtraBars.LinkPersistInfo(this.biClear),
            new DevExpress.XtraBars.LinkPersistInfo(this.biExport, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.biImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.biFilter, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.biHolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.biReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.biConfig),
            new DevExpress.XtraBars.LinkPersistInfo(this.biUpdate)});
            this.toolBar.OptionsBar.AllowQuickCustomization = false;
            this.toolBar.OptionsBar.DisableClose = true;
            this.toolBar.OptionsBar.DisableCustomization = true;
            this.toolBar.OptionsBar.DrawDragBorder = false;
            this.toolBar.OptionsBar.MultiLine = true;
            this.toolBar.Text = "Tools";
            // 
            // biIsChecked
            // 
            this.biIsChecked.Caption = "Enabled";
            this.biIsChecked.Edit = this.biCheckEdit;
            this.biIsChecked.EditValue = true;
            this.biIsChecked.Hint = "Enabled Willow";
            this.biIsChecked.Id = 15;
            this.biIsChecked.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Immediate;
            this.biIsChecked.Name = "biIsChecked";
            this.biIsChecked.Width = 20;
            // 
            // biCheckEdit
            // 
            this.biCheckEdit.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.biCheckEdit.Appearance.Options.UseBackColor = true;
            this.biCheckEdit.AppearanceFocused.BackColor = System.Drawing.Color.Transparent;
            this.biCheckEdit.AppearanceFocused.Options.UseBackColor = true;
            this.biCheckEdit.Name = "biCheckEdit";
            this.biCheckEdit.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            this.biCheckEdit.CheckedChanged += new System.EventHandler(this.biCheckEdit_CheckedChanged);
            // 
            // biUserItem
            // 
            this.biUserItem.Caption = "User";
            this.biUserItem.Edit = this.userComboBox;
            this.biUserItem.Enabled = false;
            this.biUserItem.Hint = "All User List";
            this.biUserItem.Id = 6;
            this.biUserItem.Name = "biUserItem";
            this.biUserItem.Width = 100;
            // 
            // userComboBox
            // 
            this.userComboBox.AutoHeight = false;
            this.userComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.userComboBox.Name = "userComboBox";
            this.userComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.userComboBox.SelectedValueChanged += new System.EventHandler(this.userComboBox_SelectedValueChanged);
            // 
            // biLocal
            // 
            this.biLocal.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.biLocal.Caption = "State";
            this.biLocal.Hint = "To Net/Local";
            this.biLocal.Id = 9;
            this.biLocal.Name = "biLocal";
            this.biLocal.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biLocal_ItemClick);
            // 
            // biRefresh
            // 
            this.biRefresh.Caption = "Refresh";
            this.biRefresh.Enabled = false;
            this.biRefresh.Hint = "Refresh User List Data";
            this.biRefresh.Id = 10;
            this.biRefresh.Name = "biRefresh";
            this.biRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biRefresh_ItemClick);
            // 
            // biCopyLocal
            // 
            this.biCopyLocal.Caption = "Copy";
            this.biCopyLocal.Hint = "Copy Local Data To Net";
            this.biCopyLocal.Id = 7;
            this.biCopyLocal.Name = "biCopyLocal";
            this.biCopyLocal.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biCopyLocal_ItemClick);
            // 
            // biClear
            // 
            this.biClear.Caption = "Clear";
            this.biClear.Hint = "Clear Net Data";
            this.biClear.Id = 11;
            this.biClear.Name = "biClear";
            this.biClear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biClear_ItemClick);
            // 
            // biFilter
            // 
            this.biFilter.Caption = "Filter";
            this.biFilter.Id = 19;
            this.biFilter.Hint = "Session Filter";
            this.biFilter.Name = "biFilter";
            this.biFilter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biFilter_ItemClick);
            // 
            // biReport
            // 
            this.biReport.Caption = "Report";
            this.biReport.Id = 12;
            this.biReport.Hint = "Willow Report";
            this.biReport.Name = "biReport";
            this.biReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biReport_ItemClick);
            // 
            // biConfig
            // 
            this.biConfig.Caption = "Config";
            this.biConfig.Hint = "Config Willow...";
            this.biConfig.Id = 5;
            this.biConfig.Name = "biConfig";
            this.biConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biConfig_ItemClick);
            // 
            // biUpdate
            // 
            this.biUpdate.Caption = "Update";
            this.biUpdate.Hint = "Update Willow...";
            this.biUpdate.Id = 5;
            this.biUpdate.Name = "biUpdate";
            this.biUpdate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biUpdate_ItemClick);
            // 
            // biExport
            // 
            this.biExport.Caption = "Export";
            this.biExport.Hint = "Pack and export local resource and rules";
            this.biExport.Id = 50;
            this.biExport.Name = "biExport";
            this.biExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biExport_ItemClick);
            // 
            // biImport
            // 
            this.biImport.Caption = "Import";
            this.biImport.Hint = "Import from package";
            this.biImport.Id = 51;
            this.biImport.Name = "biImport";
            this.biImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biImport_ItemClick);
            // 
            // biHolder
            // 
            this.biHolder.Caption = "Holder";
            this.biHolder.Hint = "Edit text holder";
            this.biHolder.Id = 52;
            this.biHolder.Name = "biHolder";
            this.biHolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biHolder_ItemClick);
            // 
            // menuBar
            // 
            this.menuBar.BarName = "MainMenu";
            this.menuBar.DockCol = 0;
            this.menuBar.DockRow = 0;
            this.menuBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.menuBar.OptionsBar.MultiLine = true;
            this.menuBar.OptionsBar.UseWholeRow = true;
            this.menuBar.Text = "Main menu";
            this.menuBar.Visible = false;
            // 
            // statusBar
            // 
            this.statusBar.BarName = "Status bar";
            this.statusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.statusBar.DockCol = 0;
            this.statusBar.DockRow = 0;
            this.statusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.statusBar.OptionsBar.DrawDragBorder = false;
            this.statusBar.OptionsBar.UseWholeRow = true;
            this.statusBar.Text = "Status bar";
            this.statusBar.Visible = false;
            // 
            // barEditItem1
            // 
            this.barEditItem1.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.barEditItem1.Caption = "barEditItem1";
            this.barEditItem1.Edit = this.repositoryItemTextEdit1;
            this.barEditItem1.Id = 16;
            this.barEditItem1.Name = "barEditItem1";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // barMdiChildrenListItem1
            // 
            this.barMdiChildrenListItem1.Caption = "barMdiChildrenListItem1";
            this.barMdiChildrenListItem1.Id = 17;
            this.barMdiChildrenListItem1.Name = "barMdiChildrenListItem1";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 18;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // ProjectGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ProjectGrid";
            this.Size = new System.Drawing.Size(883, 399);
            this.Load += new System.EventHandler(this.ProjectGrid_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ruleView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.enabledCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hostView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extenView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.biCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit enabledCheckEdit;
        private DevExpress.XtraGrid.Views.Grid.GridView ruleView;
        private DevExpress.XtraGrid.Columns.GridColumn Rule_Enabled;
        private DevExpress.XtraGrid.Columns.GridColumn Match;
        private DevExpress.XtraGrid.Columns.GridColumn Action;
        private DevExpress.XtraGrid.Columns.GridColumn Rule_Order;
        private DevExpress.XtraGrid.Columns.GridColumn ProjectID;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView hostView;
        private DevExpress.XtraGrid.Views.Grid.GridView projectView;
        private DevExpress.XtraGrid.Columns.GridColumn Project_Enabled;
        private DevExpress.XtraGrid.Columns.GridColumn Project;
        private DevExpress.XtraGrid.Columns.GridColumn ID;
        private DevExpress.XtraGrid.Columns.GridColumn Host_Enabled;
        private DevExpress.XtraGrid.Columns.GridColumn Host_Name;
        private DevExpress.XtraGrid.Columns.GridColumn Host_IP;
        private DevExpress.XtraGrid.Columns.GridColumn Host_ProjectID;
        private DevExpress.XtraGrid.Columns.GridColumn Host_Order;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar toolBar;
        private DevExpress.XtraBars.Bar menuBar;
        private DevExpress.XtraBars.Bar statusBar;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem biConfig;
        private DevExpress.XtraBars.BarButtonItem biUpdate;
        private DevExpress.XtraBars.BarEditItem biUserItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox userComboBox;
        private DevExpress.XtraBars.BarButtonItem biCopyLocal;
        private DevExpress.XtraBars.BarButtonItem biLocal;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit projectCheckEdit;
        private DevExpress.XtraBars.BarLargeButtonItem biRefresh;
        private DevExpress.XtraBars.BarLargeButtonItem biClear;
        private DevExpress.XtraBars.BarLargeButtonItem biReport;
        private DevExpress.XtraBars.BarEditItem biIsChecked;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit biCheckEdit;
        private DevExpress.XtraGrid.Views.Grid.GridView extenView;
        private DevExpress.XtraGrid.Columns.GridColumn gcEXEnabled;
        private DevExpress.XtraGrid.Columns.GridColumn gcExMatch;
        private DevExpress.XtraGrid.Columns.GridColumn gcExAction;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarMdiChildrenListItem barMdiChildrenListItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarLargeButtonItem biFilter;
        private DevExpress.XtraBars.BarButtonItem biExport;
        private DevExpress.XtraBars.BarButtonItem biImport;
        private DevExpress.XtraBars.BarButtonItem biHolder;
    }
}
