/*
 * Builds the right-click context menu for a DevExpress grid, with items for projects, rules,
 * hosts, extensions, configuration and an about entry. The constructor creates every item once and
 * stores a MenuActionType name in each item's Tag. CreateItems then rebuilds the visible list from
 * the grid-row type given at construction, and enables paste items only when
 * KeyControl.CopyTableName names the matching kind of table. A click sends the item's Tag string
 * to KeyControl.HandleMenuDown, which does the actual work.
 */
using System;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;
using System.Drawing;

namespace QualeTor
{
    /// <summary>
    /// Grid context menu whose layout is fixed by the DDType passed in, while its paste items
    /// follow the shared clipboard state in KeyControl each time the items are built.
    /// </summary>
    public class CustomMenu : GridViewMenu
    {
        /// <summary>
        /// Kind of row the menu was opened for; it is set only in the constructor and chooses which
        /// branch CreateItems takes.
        /// </summary>
        private DDType ddType;
        private DXMenuItem menuPromote;
        private DXMenuItem menuDemote;
        private DXMenuItem menuEditPro;
        private DXMenuItem menuDelPro;
        private DXMenuItem menuAddPro;
        private DXMenuItem menuCopyPro;
        private DXMenuItem menuPastePro;
        private DXMenuItem menuExportPro;

        private DXMenuItem menuEditRule;
        private DXMenuItem menuDelRule;
        private DXMenuItem menuAddRule;
        private DXMenuItem menuInsertRule;
        private DXMenuItem menuCopyRule;
        private DXMenuItem menuPasteRule;

        private DXMenuItem menuEditHost;
        private DXMenuItem menuDelHost;
        private DXMenuItem menuAddHost;
        private DXMenuItem menuCopyHost;
        private DXMenuItem menuPasteHost;
        private DXMenuItem menuManHost;

        private DXMenuItem menuEditExten;
        private DXMenuItem menuDelExten;
        private DXMenuItem menuAddExten;
        private DXMenuItem menuInsertExten;
        private DXMenuItem menuCopyExten;
        private DXMenuItem menuPasteExten;

        private DXMenuItem menuConfig;
        private DXMenuItem menuAbout;

        #region 菜单文本
        /// <summary>
        /// The shortcut in parentheses is only caption text; nothing in this class binds those
        /// keys.
        /// </summary>
        String strPromote = "Promote(Ctrl+Up)";
        String strDemote = "Demote(Ctrl+Down)";

        String strEditPro = "Edit Project(Ctrl+D)";
        String strDeletePro = "Delete Project(Delete)";
        String strAddPro = "Add Project(Ctrl+P)";
        String strCopyPro = "Copy Project(Ctrl+C)";
        String strPastePro = "Paste Project(Ctrl+V)";
        String strExportPro = "Export Project";

        String strEditRule = "Edit Rule(Ctrl+D)";
        String strDelRule = "Delete Rule(Delete)";
        String strAddRule = "Add Rule(Ctrl+U)";
        String strInsertRule = "Insert Rule(Ctrl+Shift+U)";
        String strCopyRule = "Copy Rule(Ctrl+C)";
        String strPasteRule = "Paste Rule(Ctrl+V)";

        String strEditHost = "Edit Host(Ctrl+D)";
        String strDelHost = "Delete Host(Delete)";
        String strAddHost = "Add Host(Ctrl+O)";
        String strCopyHost = "Copy Host(Ctrl+C)";
        String strPasteHost = "Paste Host(Ctrl+V)";
        String strManHost = "Manage Host";

        String strEditExten = "Edit Exten(Ctrl+D)";
        String strDelExten = "Delete Exten(Delete)";
        String strAddExten = "Add Exten(Ctrl+N)";
        String strInsertExten = "Insert Exten(Ctrl+Shift+N)";
        String strCopyExten = "Copy Exten(Ctrl+C)";
        String strPasteExten = "Paste Exten(Ctrl+V)";

        String strConfig = "Config Willow...(Ctrl+G)";
        String strAbout = "About Willow...";
        #endregion

        /// <summary>
        /// All items are created here and reused, so CreateItems only arranges and enables existing
        /// objects rather than allocating new ones on each build.
        /// </summary>
        public CustomMenu(GridView view, DDType ddType)
            : base(view)
        {
            this.ddType = ddType;
            // create menu items
            Bitmap bmpIcon = (Config.GetResourceByName("Tree") as Icon).ToBitmap();
            // The Bitmap(Image, width, height) constructor draws a separate scaled 16x16 copy, so
            // the full-size bitmap can be disposed right after.
            Bitmap bmpAbout = new Bitmap(bmpIcon, 16, 16);
            bmpIcon.Dispose();

            // Each Tag is the enum member's name, for example "PromoteItem", and OnMenuItemClick
            // passes exactly that string on. An image resource that is not an Image becomes null
            // through the as-cast.
            menuPromote = CreateMenuItem(strPromote, Config.GetResourceByName("up") as Image, MenuActionType.PromoteItem.ToString(), false, true);
            menuDemote = CreateMenuItem(strDemote, Config.GetResourceByName("down") as Image, MenuActionType.DemoteItem.ToString(), false);

            menuEditPro = CreateMenuItem(strEditPro, Config.GetResourceByName("edit") as Image, MenuActionType.EditProject.ToString(), false);
            menuDelPro = CreateMenuItem(strDeletePro, Config.GetResourceByName("delete") as Image, MenuActionType.DeleteProject.ToString(), false);
            menuAddPro = CreateMenuItem(strAddPro, Config.GetResourceByName("add") as Image, MenuActionType.AddProject.ToString(), false);
            menuCopyPro = CreateMenuItem(strCopyPro, Config.GetResourceByName("copy") as Image, MenuActionType.CopyProject.ToString(), false);
            menuPastePro = CreateMenuItem(strPastePro, Config.GetResourceByName("paste") as Image, MenuActionType.PasteProject.ToString(), false);
            menuExportPro = CreateMenuItem(strExportPro, Config.GetResourceByName("export") as Image, MenuActionType.ExportProject.ToString(), false);

            menuEditRule = CreateMenuItem(strEditRule, Config.GetResourceByName("edit") as Image, MenuActionType.EditRule.ToString(), false);
            menuDelRule = CreateMenuItem(strDelRule, Config.GetResourceByName("delete") as Image, MenuActionType.DeleteRule.ToString(), false);
            menuAddRule = CreateMenuItem(strAddRule, Config.GetResourceByName("add") as Image, MenuActionType.AddRule.ToString(), false);
            menuInsertRule = CreateMenuItem(strInsertRule, Config.GetResourceByName("add") as Image, MenuActionType.InsertRule.ToString(), false);
            menuCopyRule = CreateMenuItem(strCopyRule, Config.GetResourceByName("copy") as Image, MenuActionType.CopyRule.ToString(), false);
            menuPasteRule = CreateMenuItem(strPasteRule, Config.GetResourceByName("paste") as Image, MenuActionType.PasteRule.ToString(), false);

            menuEditHost = CreateMenuItem(strEditHost, Config.GetResourceByName("edit") as Image, MenuActionType.EditHost.ToString(), false);
            menuDelHost = CreateMenuItem(strDelHost, Config.GetResourceByName("delete") as Image, MenuActionType.DeleteHost.ToString(), false);
            menuAddHost = CreateMenuItem(strAddHost, Config.GetResourceByName("add") as Image, MenuActionType.AddHost.ToString(), false);
            menuCopyHost = CreateMenuItem(strCopyHost, Config.GetResourceByName("copy") as Image, MenuActionType.CopyHost.ToString(), false);
            menuPasteHost = CreateMenuItem(strPasteHost, Config.GetResourceByName("paste") as Image, MenuActionType.PasteHost.ToString(), false);
            menuManHost = CreateMenuItem(strManHost, Config.GetResourceByName("manage") as Image, MenuActionType.ManHost.ToString(), false);

            menuEditExten = CreateMenuItem(strEditExten, Config.GetResourceByName("edit") as Image, MenuActionType.EditExten.ToString(), false);
            menuDelExten = CreateMenuItem(strDelExten, Config.GetResourceByName("delete") as Image, MenuActionType.DeleteExten.ToString(), false);
            menuAddExten = CreateMenuItem(strAddExten, Config.GetResourceByName("add") as Image, MenuActionType.AddExten.ToString(), false);
            menuInsertExten = CreateMenuItem(strInsertExten, Config.GetResourceByName("add") as Image, MenuActionType.InsertExten.ToString(), false);
            menuCopyExten = CreateMenuItem(strCopyExten, Config.GetResourceByName("copy") as Image, MenuActionType.CopyExten.ToString(), false);
            menuPasteExten = CreateMenuItem(strPasteExten, Config.GetResourceByName("paste") as Image, MenuActionType.PasteExten.ToString(), false);


            menuConfig = CreateMenuItem(strConfig, Config.GetResourceByName("config") as Image, MenuActionType.Config.ToString(), false);
            menuAbout = CreateMenuItem(strAbout, bmpAbout, MenuActionType.About.ToString(), false);
        }
        /// <summary>
        /// Fills Items in a fixed order: the five project items first, then a block chosen by
        /// ddType, then Config and About last, each block set off by a separator.
        /// </summary>
        protected override void CreateItems()
        {
            // Clearing first keeps items from piling up when the menu is built more than once.
            this.Items.Clear();

            // Project items are added for every row type, but only the project branch enables most
            // of them. Other branches enable only menuAddPro.
            this.Items.Add(menuEditPro);
            this.Items.Add(menuDelPro);
            this.Items.Add(menuAddPro);
            this.Items.Add(menuCopyPro);
            this.Items.Add(menuPastePro);
            // Project row: this branch adds the "add" and "paste" entries for rules, hosts and
            // extensions, plus Manage Host, because new child items are created from here.
            if (ddType == DDType.DDProject) // 单击项目
            {
                menuEditPro.Enabled = true;
                menuDelPro.Enabled = true;
                menuAddPro.Enabled = true;
                menuCopyPro.Enabled = true;


                // BeginGroup draws a separator above the item, so each child kind forms its own
                // visual group.
                this.menuAddRule.BeginGroup = true;
                this.Items.Add(menuAddRule);
                this.Items.Add(menuPasteRule);
                this.menuAddHost.BeginGroup = true;
                this.Items.Add(menuAddHost);
                this.Items.Add(menuPasteHost);
                this.Items.Add(menuManHost);
                this.menuAddExten.BeginGroup = true;
                this.Items.Add(menuAddExten);
                this.Items.Add(menuPasteExten);


                menuAddRule.Enabled = true;
                menuAddHost.Enabled = true;
                menuAddExten.Enabled = true;
                menuManHost.Enabled = true;
                // At most one paste item is enabled, picked by the copied table name. For example,
                // "ResponseRule" enables only Paste Rule. A name not in the four cases enables
                // none.
                if (KeyControl.CopyTableName != null)
                {
                    switch (KeyControl.CopyTableName)
                    {
                        case "OverrideHost":
                            menuPasteHost.Enabled = true;
                            break;
                        case "ResponseRule":
                            menuPasteRule.Enabled = true;
                            break;
                        case "Extension":
                            menuPasteExten.Enabled = true;
                            break;
                        case "Project":
                            menuPastePro.Enabled = true;
                            break;
                    }
                }
            }
            else if (ddType == DDType.DDRule) // 单击规则
            {

                // Rule, host and extension rows all start with Promote and Demote above their own
                // group, so row order can be changed.
                this.Items.Add(menuPromote);
                this.Items.Add(menuDemote);
                this.menuEditRule.BeginGroup = true;
                this.Items.Add(menuEditRule);
                this.Items.Add(menuDelRule);
                this.Items.Add(menuAddRule);
                this.Items.Add(menuInsertRule);
                this.Items.Add(menuCopyRule);
                this.Items.Add(menuPasteRule);

                menuPromote.Enabled = true;
                menuDemote.Enabled = true;

                // Add Project stays usable from a rule row even though the other project items are
                // not enabled here.
                menuAddPro.Enabled = true;
                menuEditRule.Enabled = true;
                menuDelRule.Enabled = true;
                menuAddRule.Enabled = true;
                menuInsertRule.Enabled = true;
                menuCopyRule.Enabled = true;
                // Paste Rule is enabled only when the copied data came from the "ResponseRule"
                // table, so pasting a host or extension onto a rule row is never offered.
                if (KeyControl.CopyTableName != null && KeyControl.CopyTableName == "ResponseRule")
                {
                    menuPasteRule.Enabled = true;
                }
            }
            else if (ddType == DDType.DDHost) // 单击host
            {

                // The host block has no Insert item, unlike rules and extensions, but it keeps
                // Manage Host.
                this.Items.Add(menuPromote);
                this.Items.Add(menuDemote);
                this.menuEditHost.BeginGroup = true;
                this.Items.Add(menuEditHost);
                this.Items.Add(menuDelHost);
                this.Items.Add(menuAddHost);
                this.Items.Add(menuCopyHost);
                this.Items.Add(menuPasteHost);
                this.Items.Add(menuManHost);

                menuPromote.Enabled = true;
                menuDemote.Enabled = true;
                menuAddPro.Enabled = true;

                menuEditHost.Enabled = true;
                menuDelHost.Enabled = true;
                menuAddHost.Enabled = true;
                menuCopyHost.Enabled = true;
                menuManHost.Enabled = true;

                // Paste Host depends on an "OverrideHost" copy, the same name the project branch
                // checks.
                if (KeyControl.CopyTableName != null && KeyControl.CopyTableName == "OverrideHost")
                {
                    menuPasteHost.Enabled = true;
                }
            }
            else if (ddType == DDType.DDExten) // 单击exten
            {
                // The extension block mirrors the rule block: reorder, edit, delete, add, insert,
                // copy and paste.
                this.Items.Add(menuPromote);
                this.Items.Add(menuDemote);
                this.menuEditExten.BeginGroup = true;
                this.Items.Add(menuEditExten);
                this.Items.Add(menuDelExten);
                this.Items.Add(menuAddExten);
                this.Items.Add(menuInsertExten);
                this.Items.Add(menuCopyExten);
                this.Items.Add(menuPasteExten);

                menuPromote.Enabled = true;
                menuDemote.Enabled = true;

                menuAddPro.Enabled = true;
                menuEditExten.Enabled = true;
                menuDelExten.Enabled = true;
                menuAddExten.Enabled = true;
                menuInsertExten.Enabled = true;
                menuCopyExten.Enabled = true;

                // Paste Extension depends on an "Extension" copy.
                if (KeyControl.CopyTableName != null && KeyControl.CopyTableName == "Extension")
                {
                    menuPasteExten.Enabled = true;
                }
            }
            else
            {
                // For any other DDType, only the project items, Config and About are shown, and
                // Add Project is the only project item enabled.
                menuAddPro.Enabled = true;
            }

            // Config and About are added and enabled for every row type, after a separator.
            this.menuConfig.BeginGroup = true;
            this.Items.Add(menuConfig);
            this.Items.Add(menuAbout);
            this.menuConfig.Enabled = true;
            this.menuAbout.Enabled = true;
        }
        /// <summary>
        /// Sends every click to a single dispatcher, KeyControl.HandleMenuDown, using the item's
        /// Tag string.
        /// </summary>
        protected override void OnMenuItemClick(Object sender, System.EventArgs e)
        {
            // A sender that is not a DXMenuItem gives null here. The NullReferenceException from
            // the next step is then raised inside the try and handed to the handler below.
            DXMenuItem item = sender as DXMenuItem;
            try
            {
                // The Tag set in the constructor is the MenuActionType name, so HandleMenuDown
                // receives strings such as "EditRule" or "PasteHost".
                KeyControl.HandleMenuDown(item.Tag.ToString());
            }
            catch (Exception ex)
            {
                // Errors from the action go to YUExceptionHandler instead of escaping the click
                // event, so one failed action does not break the menu.
                YUExceptionHandler.HandlerErr(ex);
            }

        }
    }
}
