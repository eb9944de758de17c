/*
 * Covers how projects leave and re-enter the rule data and how Willow's data is kept. This
 * includes package and config export and import, and net mode, which reads another user's folder
 * under a shared path. It also covers the Willow menu and tray restore, the updater file swap,
 * saving on unload and the first-run import of Fiddler AutoResponder rules. Rules are checked by
 * reading Host.Data tables, and Rows returns one project's rows sorted by Order. Tests that change
 * state outliving them, such as NetPath, net mode, an added tab or the default XML file, restore
 * it in finally blocks or at their end.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace QualeTor.Tests
{
    // Export/import, net mode, the Willow menu and tray, saving and the first-run import.
    public class PackageTests
    {
        /// <summary>
        /// Filters the table by the project's Project_Id and sorts by the Order column, so rows
        /// come back in rule order.
        /// </summary>
        static DataRow[] Rows(DataRow project, string table)
        {
            return Host.Data.Tables[table].Select("Project_Id = " + project["Project_Id"], "Order ASC");
        }

        /// <summary>
        /// Clicks the toolbar item with this caption on the UI thread.
        /// </summary>
        static void Tool(string caption)
        {
            Host.Run(() => Host.Tool(caption).PerformClick());
        }

        [Fact]
        public void ExportedPackageImportsAsAProjectOfItsFiles()
        {
            Host.Reset();
            string file = Host.WriteFile("src/a.js", "A");
            Host.WriteFile("src/dir/b.js", "B");
            DataRow p = Host.AddProject("p");
            // Three rule kinds go into the package: a single file, a folder with a nested file,
            // and a status action that names no file.
            Host.Add(p, "ResponseRule", "Match", "a.js", "Action", file);
            Host.Add(p, "ResponseRule", "Match", "/dir/", "Action", Path.Combine(Host.Work, "src", "dir"));
            Host.Add(p, "ResponseRule", "Match", "gone", "Action", "*404");
            string folder = Path.Combine(Host.Work, "out");
            Directory.CreateDirectory(folder);
            // Answers the InputBox that export opens by typing pkg, which becomes the pkg.wpkg
            // file name checked below.
            Host.Answer<InputBox>(f => { Host.Find<TextBox>(f, "txtInput").Text = "pkg"; Host.Click(f, "btnOK"); });
            // false asks for a package export, as opposed to the config export with true in the
            // next test.
            Host.Run(() => WillowAction.ExportProject(folder, false));
            string pkg = Path.Combine(folder, "pkg.wpkg");
            using (ZipFile zip = new ZipFile(pkg))
                Assert.NotNull(zip.GetEntry("package.json"));

            // AnswerPath supplies the file that the Import tool asks for.
            Host.AnswerPath(pkg);
            Tool("Import");
            // The imported project takes the package's name.
            DataRow imported = Host.Data.Tables["Project"].Select("Name = 'pkg'").Single();
            DataRow[] rules = Rows(imported, "ResponseRule");
            Assert.Equal(3, rules.Length);
            // File and folder actions still lead to the packaged contents, read through the
            // imported Action paths, while the *404 status action comes back unchanged.
            Assert.Equal("A", File.ReadAllText(rules.Single(r => (string)r["Match"] == "a.js")["Action"].ToString()));
            Assert.Equal("B", File.ReadAllText(Path.Combine(rules.Single(r => (string)r["Match"] == "/dir/")["Action"].ToString(), "b.js")));
            Assert.Equal("*404", rules.Single(r => (string)r["Match"] == "gone")["Action"]);
        }

        [Fact]
        public void ConfigExportImportRoundTripsRulesHostsAndExtensions()
        {
            Host.Reset();
            DataRow p = Host.AddProject("p");
            Host.Add(p, "ResponseRule", "Match", "m", "Action", "/x/y.js");
            Host.Add(p, "OverrideHost", "IP", "127.0.0.1", "Name", "a.test");
            Host.Add(p, "OverrideHost", "IP", "127.0.0.1", "Name", "b.test");
            Host.Add(p, "Extension", "Match", "e", "Action", "x-breakrequest:true;request-trickle-delay:5");
            string conf = Path.Combine(Host.Work, "conf.wcnf");
            Host.Run(() => WillowAction.ExportProject(conf, true));
            // Export reports that it is done in a message the host collects in Host.Unexpected.
            Assert.Contains(Host.Unexpected, t => t.Contains("Export finished!"));

            Host.Run(() => WillowAction.ImportProject(conf));
            // The imported project is named after the config file, conf.
            DataRow imported = Host.Data.Tables["Project"].Select("Name = 'conf'").Single();
            Assert.Equal("/x/y.js", Rows(imported, "ResponseRule").Single()["Action"]);
            // Host names are compared after sorting, so their import order does not matter; the
            // extension's two flags come back as the same semicolon-joined action.
            Assert.Equal(new[] { "a.test", "b.test" }, Rows(imported, "OverrideHost").Select(h => (string)h["Name"]).OrderBy(n => n));
            Assert.All(Rows(imported, "OverrideHost"), h => Assert.Equal("127.0.0.1", h["IP"]));
            Assert.Equal("x-breakrequest:true;request-trickle-delay:5", Rows(imported, "Extension").Single()["Action"]);
        }

        [Fact]
        public void ABrokenPackageSaysSo()
        {
            Host.Reset();
            string pkg = Host.WriteFile("broken.wpkg", "not a zip");
            Host.Run(() => WillowAction.ImportProject(pkg));
            Assert.Contains(Host.Unexpected, t => t.Contains("Package is broken!"));
            // A broken package adds no project.
            Assert.Empty(Host.Data.Tables["Project"].Select());

            // a config that fails to read leaves new rows opening their edit dialogs again
            Host.Run(() => { KeyControl.NeedChangedEvent = true; });
            Host.Run(() => WillowAction.ImportProject(Host.WriteFile("broken.wcnf", "{ not json")));
            Assert.True(KeyControl.NeedChangedEvent);
        }

        /// <summary>
        /// Net mode copies the local user's data under NetPath, into a folder named after
        /// Config.sLocalUserName. Choosing another user's folder changes which files the same rule
        /// answers with.
        /// </summary>
        [Fact]
        public void NetModeSharesLocalDataAndUsesAnotherUsersRules()
        {
            Host.Reset();
            string net = Path.Combine(Host.Work, "net");
            string mine = Path.Combine(net, Config.sLocalUserName);
            string file = Host.WriteFile("mine.txt", "mine");
            Host.Add(Host.AddProject("p"), "ResponseRule", "Match", "/shared", "Action", file);
            Host.Run(() => { Config.SaveValue("NetPath", net); UserData.InitPath(); });
            Tool("Copy");
            Assert.True(File.Exists(Path.Combine(mine, "data", "data.xml")));
            // mine + file joins the strings directly, so the rule file keeps its whole absolute
            // path below the user folder; for example, /w/mine.txt is copied to
            // net/<user>/w/mine.txt.
            Assert.Equal("mine", File.ReadAllText(mine + file));

            // A second user folder is built by hand from the copied data.xml, with its own copy of
            // the rule file at the same relative place holding different text.
            Directory.CreateDirectory(Path.Combine(net, "alice", "data"));
            File.WriteAllText(Path.Combine(net, "alice", "data", "data.xml"), File.ReadAllText(Path.Combine(mine, "data", "data.xml")));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(net, "alice") + file));
            File.WriteAllText(Path.Combine(net, "alice") + file, "alice");
            // State switches to net mode; the finally block switches back so later requests use
            // local data.
            Tool("State");
            try
            {
                Assert.False(DataHandle.IsLocal);
                ComboBox users = Host.Run(() => Host.Controls(Host.Grid).OfType<ComboBox>().Single());
                // The user combo lists both folders found under NetPath, the hand-built one first.
                Assert.Equal(new object[] { "alice", Config.sLocalUserName }, Host.Run(() => users.Items.Cast<object>().ToArray()));
                Host.Run(() => users.SelectedItem = "alice");
                Assert.Equal("alice", DataHandle.CurUserName);
                // Once that user is picked, the same rule answers from that user's copy of the
                // file.
                Assert.Equal("alice", Host.Get("http://willow.test/shared").Item2);
                // Ctrl+P leaves the table at one project while another user's data is shown.
                Host.Key(Keys.Control | Keys.P);
                Assert.Single(Host.Data.Tables["Project"].Select());

                Directory.CreateDirectory(Path.Combine(net, "bob"));
                // Refresh reads the folders again, so the empty third folder is listed too.
                Tool("Refresh");
                Assert.Equal(3, Host.Run(() => users.Items.Count));
            }
            finally
            {
                Tool("State");
            }
            Assert.True(DataHandle.IsLocal);
            Assert.Equal("mine", Host.Get("http://willow.test/shared").Item2);
            // Clear removes this user's folder from the shared path.
            Tool("Clear");
            Assert.False(Directory.Exists(mine));

            // a copy that fails says so to its caller
            string blocked = Host.WriteFile("blocked", "a file, not a folder");
            // With NetPath pointing at a file, CopyLocalToNet returns false; NetPath is then
            // emptied so net mode is off again.
            Host.Run(() => { Config.SaveValue("NetPath", blocked); UserData.InitPath(); });
            Assert.False(Host.Run(() => WillowAction.CopyLocalToNet()));
            Host.Run(() => { Config.SaveValue("NetPath", ""); UserData.InitPath(); });
        }

        /// <summary>
        /// Both the To Willow menu entry and the tray Restore item must select the Willow tab from
        /// another tab, and Restore must also bring back a minimised window.
        /// </summary>
        [Fact]
        public void WillowMenuAndTrayRestoreBringBackTheTab()
        {
            Host.Reset();
            TabPage other = new TabPage("other");
            Host.Run(() => { Host.UI.tabsViews.TabPages.Add(other); Host.UI.tabsViews.SelectedTab = other; });
            try
            {
                MenuItem willow = Host.Run(() => Host.UI.mnuMain.MenuItems.Cast<MenuItem>().Single(m => m.Text == "&Willow"));
                Host.ClickMenu(willow, "&To Willow");
                Assert.Equal("Willow", Host.Run(() => Host.UI.tabsViews.SelectedTab.Name));

                Host.Run(() => { Host.UI.tabsViews.SelectedTab = other; Host.UI.WindowState = FormWindowState.Minimized; });
                // The tray item is a private static field of Notify, so it is fetched by
                // reflection and clicked directly.
                Host.Run(() => ((ToolStripMenuItem)typeof(Notify).GetField("miNotifyRestore", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).PerformClick());
                Assert.Equal(FormWindowState.Normal, Host.Run(() => Host.UI.WindowState));
                Assert.Equal("Willow", Host.Run(() => Host.UI.tabsViews.SelectedTab.Name));
            }
            finally
            {
                Host.Run(() => Host.UI.tabsViews.TabPages.Remove(other));
            }
            // Ctrl+W afterwards shows a message naming Willow and its version.
            Host.Key(Keys.Control | Keys.W);
            Assert.Contains(Host.Unexpected, t => t.Contains("Willow 1.4.5"));
        }

        /// <summary>
        /// checkUpdaterBak is private and is invoked by reflection. The file with bak appended
        /// replaces the updater and is then removed.
        /// </summary>
        [Fact]
        public void LoadPutsTheUpdatersNewCopyInPlaceBesideWillowsFiles()
        {
            string updater = Path.Combine(Host.WillowDir, "WillowAutoUpdater.exe");
            File.WriteAllText(updater, "old");
            File.WriteAllText(updater + "bak", "new");
            Host.Run(() => typeof(Willow).GetMethod("checkUpdaterBak", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Host.Willow, null));
            Assert.Equal("new", File.ReadAllText(updater));
            Assert.False(File.Exists(updater + "bak"));
        }

        [Fact]
        public void UnloadSavesDataAndConfigWithABackup()
        {
            Host.Reset();
            Host.AddProject("saved on unload");
            // OnBeforeUnload runs twice. Afterwards the data file and a data_*.xml file under
            // sBackupPath must both hold the new project, and the config file must exist.
            Host.Run(() => Host.Willow.OnBeforeUnload());
            Host.Run(() => Host.Willow.OnBeforeUnload());
            Assert.Contains("saved on unload", File.ReadAllText(Config.sDataFile));
            Assert.Contains(Directory.GetFiles(Config.sBackupPath, "data_*.xml").Select(File.ReadAllText), t => t.Contains("saved on unload"));
            Assert.True(File.Exists(Config.sConfigFile));
        }

        [Fact]
        public void FirstStartImportsFiddlersAutoResponderRules()
        {
            Host.Reset();
            Directory.CreateDirectory(Path.GetDirectoryName(Config.sDefXmlPath));
            // The sample holds one enabled and one disabled rule, which the import must keep
            // apart.
            File.WriteAllText(Config.sDefXmlPath, "<AutoResponder LastSave=\"x\" FiddlerVersion=\"2\"><State Enabled=\"true\" Fallthrough=\"true\" /><ResponseRule Match=\"a.js\" Action=\"*404\" Enabled=\"true\" /><ResponseRule Match=\"b.js\" Action=\"*500\" Enabled=\"false\" /></AutoResponder>");
            try
            {
                // InitData is private and is invoked by reflection. It turns the default XML into
                // a project named Fiddler, keeping each rule's Match, Action and Enabled in file
                // order.
                Host.Run(() => typeof(ProjectGrid).GetMethod("InitData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Host.Grid, null));
                DataRow fiddler = Host.Data.Tables["Project"].Select("Name = 'Fiddler'").Single();
                Assert.Equal(new[] { "a.js|*404|True", "b.js|*500|False" }, Rows(fiddler, "ResponseRule").Select(r => r["Match"] + "|" + r["Action"] + "|" + r["Enabled"]));
            }
            finally
            {
                // Deleting the default file keeps the import from reaching later InitData calls.
                File.Delete(Config.sDefXmlPath);
            }
        }
    }
}
