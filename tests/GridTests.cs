/*
 * Drives the project grid as a user would and checks the data behind it. Projects sit in the main
 * view, and each project has three detail relations: 0 for rules, 1 for hosts and 2 for
 * extensions. Helpers find a DataRow's row handle by scanning a view, focus it, expand a detail
 * view, hit-test a screen point on a row and read the context menu after raised mouse events. Keys
 * go through KeyControl.HandleKeyDown on the UI thread. Results are read from Host.Data ordered by
 * the Order column, which moves and drops change.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Xunit;

namespace QualeTor.Tests
{
    // The project grid as KeyControl and ProjectGrid drive it.
    public class GridTests
    {
        static GridControl Control
        {
            get { return KeyControl.GridControl; }
        }

        static GridView Main
        {
            get { return (GridView)Control.MainView; }
        }

        static int Handle(GridView view, DataRow row)
        {
            // The handle is the row's index in the view. First throws if the row is not shown, for
            // example when its detail is not expanded.
            return Host.Run(() => Enumerable.Range(0, view.RowCount).First(h => view.GetDataRow(h) == row));
        }

        static void Focus(GridView view, DataRow row)
        {
            // The handle is found in its own Run call before the focus changes.
            int handle = Handle(view, row);
            Host.Run(() =>
            {
                // FocusedView is set before the row, because key handling acts on the focused
                // view's focused row.
                Control.FocusedView = view;
                view.FocusedRowHandle = handle;
            });
        }

        // The detail view of the project for a relation (0 rules, 1 hosts, 2 extensions), expanded.
        static GridView Detail(DataRow project, int relation)
        {
            // The expanding and the lookup run in one UI call, so the detail view returned is the
            // one just created.
            int handle = Handle(Main, project);
            return Host.Run(() =>
            {
                Main.SetMasterRowExpandedEx(handle, relation, true);
                return (GridView)Main.GetDetailView(handle, relation);
            });
        }

        static DataRow[] Rows(DataRow project, string table)
        {
            // Sorted by Order, this is the order that moves and drags change.
            return Host.Data.Tables[table].Select("Project_Id = " + project["Project_Id"], "Order ASC");
        }

        [Fact]
        public void KeysAddProjectRuleHostAndExtensionAndShowTheirTables()
        {
            Host.Reset();
            // After Reset, adding by key opens no dialog.
            Host.Key(Keys.Control | Keys.P);
            DataRow p = Host.Data.Tables["Project"].Select().Single();
            Focus(Main, p);
            Host.Key(Keys.Control | Keys.U);
            // Ctrl+Shift+U inserts a second rule next to the one Ctrl+U added.
            Host.Key(Keys.Control | Keys.Shift | Keys.U);
            Assert.Equal(2, Rows(p, "ResponseRule").Length);
            // Adding a child row expands that relation's detail view under the project at handle
            // 0.
            Assert.NotNull(Host.Run(() => Main.GetDetailView(0, 0)));
            Host.Key(Keys.Control | Keys.O);
            Assert.Single(Rows(p, "OverrideHost"));
            Assert.NotNull(Host.Run(() => Main.GetDetailView(0, 1)));
            Host.Key(Keys.Control | Keys.N);
            Assert.Single(Rows(p, "Extension"));
            Assert.NotNull(Host.Run(() => Main.GetDetailView(0, 2)));
        }

        [Fact]
        public void SpaceTogglesEnabledEnterExpandsDeleteRemoves()
        {
            Host.Reset();
            DataRow p = Host.AddProject("p");
            DataRow rule = Host.Add(p, "ResponseRule", "Match", "m");
            Focus(Main, p);
            // Space flips Enabled on the focused row, here the project.
            Host.Key(Keys.Space);
            Assert.False((bool)p["Enabled"]);
            // Return toggles expansion; the second Return collapses the row again.
            Host.Key(Keys.Return);
            Assert.True(Host.Run(() => Main.GetMasterRowExpanded(0)));
            Host.Key(Keys.Return);
            Assert.False(Host.Run(() => Main.GetMasterRowExpanded(0)));

            GridView rules = Detail(p, 0);
            Focus(rules, rule);
            Host.Key(Keys.Space);
            Assert.False((bool)rule["Enabled"]);
            Host.Key(Keys.Delete);
            Assert.Empty(Rows(p, "ResponseRule"));
        }

        [Fact]
        public void CopyAndPasteARuleIntoAnotherProjectAndAWholeProject()
        {
            Host.Reset();
            DataRow a = Host.AddProject("a");
            DataRow b = Host.AddProject("b");
            Host.Add(a, "ResponseRule", "Match", "copied", "Action", "*404");
            Host.Add(b, "OverrideHost", "IP", "127.0.0.1", "Name", "b.test");
            // The rules view of a is focused on its rule before copying.
            Focus(Detail(a, 0), Rows(a, "ResponseRule")[0]);
            Host.Key(Keys.Control | Keys.C);
            // The paste target is b's hosts view, but the copied rule lands in b's rules because
            // the copied row's type decides the table.
            Focus(Detail(b, 1), Rows(b, "OverrideHost")[0]);
            Host.Key(Keys.Control | Keys.V);
            Assert.Equal("copied", Rows(b, "ResponseRule").Single()["Match"]);
            Assert.Single(Rows(b, "OverrideHost"));
            // The paste leaves b's rules detail expanded.
            Assert.NotNull(Host.Run(() => Main.GetDetailView(Handle(Main, b), 0)));

            Focus(Main, a);
            Host.Key(Keys.Control | Keys.C);
            // A pasted project is named "<name> Copy" and brings its rules with it.
            Host.Key(Keys.Control | Keys.V);
            DataRow copy = Host.Data.Tables["Project"].Select("Name = 'a Copy'").Single();
            Assert.Equal("copied", Rows(copy, "ResponseRule").Single()["Match"]);

            // Another Ctrl+V adds no project: the count stays at a, b and the copy.
            Host.Key(Keys.Control | Keys.V);
            Assert.Equal(3, Host.Data.Tables["Project"].Select().Length);
        }

        [Fact]
        public void CtrlUpDownAndDraggingARowReorder()
        {
            Host.Reset();
            DataRow p = Host.AddProject("p");
            DataRow first = Host.Add(p, "ResponseRule", "Match", "first");
            DataRow second = Host.Add(p, "ResponseRule", "Match", "second");
            GridView rules = Detail(p, 0);
            Focus(rules, first);
            // Ctrl+Up on the top row changes nothing.
            Host.Key(Keys.Control | Keys.Up);
            Assert.Equal(new[] { first, second }, Rows(p, "ResponseRule"));
            // Ctrl+Down swaps first below second.
            Host.Key(Keys.Control | Keys.Down);
            Assert.Equal(new[] { second, first }, Rows(p, "ResponseRule"));

            // The target point is on first, which is now the bottom row.
            Point target = Host.Run(() => Control.PointToScreen(At(rules, Handle(rules, first))));
            // Dropping second onto first's place moves second to the bottom, which turns second,
            // first back into first, second.
            Host.Run(() => Host.Raise(Control, "OnDragDrop", new DragEventArgs(new DataObject(rules.GetRow(Handle(rules, second))), 0, target.X, target.Y, DragDropEffects.Move, DragDropEffects.Move)));
            Assert.Equal(new[] { first, second }, Rows(p, "ResponseRule"));

            // loading numbers the orders 1, 2, ... again, the last row too
            Host.Run(() => { first["Order"] = 5; second["Order"] = 9; });
            // InitData is private and is called through reflection.
            Host.Run(() => typeof(ProjectGrid).GetMethod("InitData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Host.Grid, null));
            Assert.Equal(new object[] { 1, 2 }, Rows(p, "ResponseRule").Select(r => r["Order"]));
        }

        // A point (grid control coordinates) on a row of the view.
        static Point At(GridView view, int handle)
        {
            // Each pixel row at the horizontal centre of the control is hit-tested until one falls
            // in a data cell of this handle. Rows must be expanded and on screen, or the loop runs
            // out and throws.
            for (int y = 0; y < Control.Height; y++)
            {
                GridHitInfo hit = view.CalcHitInfo(Control.Width / 2, y);
                if (hit.HitTest == GridHitTest.RowCell && hit.RowHandle == handle)
                    return new Point(Control.Width / 2, y);
            }
            throw new InvalidOperationException("row not shown");
        }

        static ToolStripItem[] RightClick(GridView view, DataRow row)
        {
            return Host.Run(() =>
            {
                // The point is found inside the same UI call that raises the mouse events, so no
                // layout change happens in between.
                Point at = At(view, Handle(view, row));
                Host.Raise(Control, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, at.X, at.Y, 0));
                Host.Raise(Control, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, at.X, at.Y, 0));
                // The menu is read from GridViewMenu's private static s_LastStrip, the last strip
                // it showed.
                ContextMenuStrip strip = (ContextMenuStrip)typeof(GridViewMenu).GetField("s_LastStrip", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // The popup is closed so no menu stays open. Its items stay usable, and only
                // enabled ones are returned.
                strip.Close();
                return strip.Items.Cast<ToolStripItem>().Where(i => i.Enabled).ToArray();
            });
        }

        [Fact]
        public void RightClickShowsTheMenuOfTheRowTypeAndItsItemsAct()
        {
            Host.Reset();
            DataRow p = Host.AddProject("p");
            DataRow rule = Host.Add(p, "ResponseRule", "Match", "r");
            DataRow host = Host.Add(p, "OverrideHost", "IP", "127.0.0.1", "Name", "h.test");
            DataRow exten = Host.Add(p, "Extension", "Match", "e", "Action", "");

            Assert.Contains("Edit Project(Ctrl+D)", RightClick(Main, p).Select(i => i.Text));
            Assert.Contains("Manage Host", RightClick(Detail(p, 1), host).Select(i => i.Text));
            Assert.Contains("Insert Exten(Ctrl+Shift+N)", RightClick(Detail(p, 2), exten).Select(i => i.Text));
            ToolStripItem[] ruleMenu = RightClick(Detail(p, 0), rule);
            // The rule menu offers no enabled Paste Rule item here.
            Assert.DoesNotContain("Paste Rule(Ctrl+V)", ruleMenu.Select(i => i.Text));
            // Clicking the returned item still acts after the strip is closed.
            Host.Run(() => ruleMenu.First(i => i.Text == "Delete Rule(Delete)").PerformClick());
            Assert.Empty(Rows(p, "ResponseRule"));
        }

        [Fact]
        public void PromoteAtTheTopAndDemoteAtTheBottomChangeNothing()
        {
            Host.Reset();
            DataRow p = Host.AddProject("p");
            DataRow first = Host.Add(p, "OverrideHost", "IP", "1.1.1.1");
            DataRow last = Host.Add(p, "OverrideHost", "IP", "2.2.2.2");
            GridView hosts = Detail(p, 1);
            Focus(hosts, first);
            // Moving the top row up and then the bottom row down both leave the order as it was.
            Host.Key(Keys.Control | Keys.Up);
            Focus(hosts, last);
            Host.Key(Keys.Control | Keys.Down);
            Assert.Equal(new[] { first, last }, Rows(p, "OverrideHost"));
        }

        [Fact]
        public void EachExpandedProjectHasItsOwnDetailViewPerRelation()
        {
            Host.Reset();
            DataRow a = Host.AddProject("a");
            DataRow b = Host.AddProject("b");
            GridView rulesA = Detail(a, 0);
            GridView rulesB = Detail(b, 0);
            // Each expanded project gets its own instance of the rules view.
            Assert.NotSame(rulesA, rulesB);
            Assert.Equal("ruleView", rulesA.Name);
            // A detail view sits one level below Main.
            Assert.Equal(1, rulesA.DetailLevel);
            Assert.Same(Main, rulesA.ParentView);
            GridView hostsA = Detail(a, 1);
            Assert.Equal("hostView", hostsA.Name);
            // Expanding a's hosts replaced a's rules view, so a master row shows one relation's
            // detail at a time.
            Assert.Null(Host.Run(() => Main.GetDetailView(Handle(Main, a), 0)));
            Assert.Equal("extenView", Detail(b, 2).Name);
        }
    }
}
