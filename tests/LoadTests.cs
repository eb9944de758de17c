/*
 * Checks what loading Willow adds to the host window: a Willow tab holding a ProjectGrid, two tab
 * images, a Willow main menu whose first item uses Ctrl+W, a Formatter entry under Rules, the
 * first five session-menu entries in order, and a ServerIP column whose Tag names the x-hostIP
 * session flag.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QualeTor.Tests
{
    public class LoadTests
    {
        [Fact]
        public void HostLoadsWillowWithTabMenusAndServerIPColumn()
        {
            Host.Reset();
            Host.Run(() =>
            {
                TabPage page = Host.UI.tabsViews.TabPages["Willow"];
                Assert.IsType<ProjectGrid>(page.Controls[0]);
                Assert.Equal(2, Host.UI.tabsViews.ImageList.Images.Count);
                MenuItem willow = Host.UI.mnuMain.MenuItems.Cast<MenuItem>().Single(m => m.Text == "&Willow");
                Assert.Equal(Shortcut.CtrlW, willow.MenuItems[0].Shortcut);
                Assert.Contains(Host.UI.mnuRules.MenuItems.Cast<MenuItem>(), m => m.Text == "Formatter");
                // Take(5) checks only the leading entries, which end in a separator, so entries
                // the host adds after them do not matter.
                Assert.Equal(new[] { "&Open this file", "Save Selected Sessions...", "Resume Selected Sessions", "Formatter", "-" },
                    Host.UI.mnuSessionContext.MenuItems.Cast<MenuItem>().Take(5).Select(m => m.Text));
                ColumnHeader serverIP = Host.UI.lvSessions.Columns.Cast<ColumnHeader>().Single(c => c.Text == "ServerIP");
                Assert.Equal("x-hostIP", serverIP.Tag);
            });
        }
    }
}
