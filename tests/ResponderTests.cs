/*
 * Sends requests through the host proxy with Host.Get and checks how Willow's rule tables decide
 * the answer. It covers file, folder, status, saved-session, ignore, merge and combo
 * ResponseRules, OverrideHost entries and Extension flags, plus placeholders and the Enabled
 * switch. Each test starts from Host.Reset and adds a project and its rows. It then reads the
 * status and body returned and the flags left on the recorded Session. Origin runs a local backend
 * whose body is origin: followed by the path, so a body of that form shows that the request went
 * through rather than being answered by a rule.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Fiddler;
using Xunit;

namespace QualeTor.Tests
{
    // The auto-responder: sessions through the host's proxy, handed to Willow's IAutoTamper calls.
    public class ResponderTests
    {
        /// <summary>
        /// Requests to this host are answered only by rules; unmatched ones fail with 502, as the
        /// EXACT check shows.
        /// </summary>
        const string Site = "http://willow.test";

        [Fact]
        public void FileRulesAnswerByPlainRegexAndExactMatch()
        {
            Host.Reset();
            DataRow p = Host.AddProject("p");
            // plain.TXT matches /x/plain.txt, so a plain match is found anywhere in the URL
            // without regard to case.
            Host.Add(p, "ResponseRule", "Match", "plain.TXT", "Action", Host.WriteFile("a.txt", "A"));
            // REGEX: applies the rest as a regular expression to the URL, here a path ending in r,
            // digits and .js.
            Host.Add(p, "ResponseRule", "Match", @"REGEX:/r\d+\.js$", "Action", Host.WriteFile("b.js", "B"));
            Host.Add(p, "ResponseRule", "Match", "EXACT:" + Site + "/exact", "Action", Host.WriteFile("c.txt", "C"));

            Assert.Equal(Tuple.Create(200, "A"), Host.Get(Site + "/x/plain.txt"));
            Assert.Equal(Tuple.Create(200, "B"), Host.Get(Site + "/r42.js"));
            Assert.Equal(Tuple.Create(200, "C"), Host.Get(Site + "/exact"));
            // EXACT: needs the whole URL, so adding ?more leaves no rule matching and the request
            // fails with 502.
            Assert.Equal(502, Host.Get(Site + "/exact?more").Item1);
            Session s = Host.Session(Site + "/r42.js");
            // The answering file's path is recorded on the session, and its colour comes from the
            // rule-session style row.
            Assert.Equal(Path.Combine(Host.Work, "b.js"), s["x-repliedwithfile"]);
            Assert.Equal(DataHandle.DRRuleSession["BackColor"], s["ui-backcolor"]);
        }

        /// <summary>
        /// A folder rule maps the part of the path after its match onto the folder and drops the
        /// query, so /static/js/app.js?v=1 reads static/js/app.js. A name with no file gives 404.
        /// </summary>
        [Fact]
        public void FolderRuleAnswersTheFileNamedByTheRestOfThePath()
        {
            Host.Reset();
            Host.WriteFile("static/js/app.js", "app");
            Host.Add(Host.AddProject("p"), "ResponseRule", "Match", Site + "/static/", "Action", Path.Combine(Host.Work, "static"));

            Assert.Equal(Tuple.Create(200, "app"), Host.Get(Site + "/static/js/app.js?v=1"));
            Assert.Equal(404, Host.Get(Site + "/static/js/none.js").Item1);
        }

        [Fact]
        public void StatusRuleAndDroppedSessionRuleAnswerWithoutTheServer()
        {
            Host.Reset();
            DataRow p = Host.AddProject("p");
            // *404 answers with that status without contacting a server.
            Host.Add(p, "ResponseRule", "Match", "gone", "Action", "*404");
            Assert.Equal(404, Host.Get(Site + "/gone").Item1);

            string url;
            using (Origin origin = new Origin())
            {
                url = origin.Url("/saved.txt");
                Assert.Equal("origin:/saved.txt", Host.Get(url).Item2);
            }
            Session saved = Host.Session(url);
            // Dropping the session on the grid's first row adds a rule whose action is
            // *200-SESSION_ followed by the session id.
            Host.Run(() =>
            {
                GridView view = (GridView)KeyControl.GridControl.MainView;
                KeyControl.GridControl.FocusedView = view;
                view.FocusedRowHandle = 0;
                Host.Raise(KeyControl.GridControl, "OnDragDrop", new DragEventArgs(new DataObject("Fiddler.Session[]", new[] { saved }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            });
            Assert.Contains(Host.Data.Tables["ResponseRule"].Select(), r => r["Action"].ToString() == "*200-SESSION_" + saved.id);

            Assert.Equal(Tuple.Create(200, "origin:/saved.txt"), Host.Get(url));
        }

        [Fact]
        public void IgnoreRuleLetsTheRequestThroughAndStopsLaterRules()
        {
            Host.Reset();
            DataRow p = Host.AddProject("p");
            // An [Ignore] action, even with trailing note text, sends the request on and stops
            // rule matching. The later file rule with the same match never answers, and no colour
            // is set.
            Host.Add(p, "ResponseRule", "Match", "through", "Action", "[Ignore]  //Ignore rules on this match");
            Host.Add(p, "ResponseRule", "Match", "through", "Action", Host.WriteFile("a.txt", "A"));
            using (Origin origin = new Origin())
            {
                Assert.Equal("origin:/through", Host.Get(origin.Url("/through")).Item2);
                Assert.Null(Host.Session(origin.Url("/through"))["ui-backcolor"]);
            }
        }

        [Fact]
        public void MergeRulesJoinTheirFiles()
        {
            Host.Reset();
            string a = Host.WriteFile("m/a.js", "a;");
            string b = Host.WriteFile("m/b.js", "b;");
            DataRow p = Host.AddProject("p");
            // willowData lists the files to join, one per CRLF-separated line; each part ends with
            // a newline, giving a;\nb;\n.
            Host.Add(p, "ResponseRule", "Match", "merged.js", "Action", a, "willowData", a + "\r\n" + b);
            // combo: ending in ?? reads the comma-separated names after ?? from the folder and
            // joins them in request order, so ??b.js,a.js gives b;\na;\n.
            Host.Add(p, "ResponseRule", "Match", "combo:" + Site + "/??", "Action", Path.Combine(Host.Work, "m"));

            Assert.Equal("a;\nb;\n", Host.Get(Site + "/merged.js").Item2);
            Assert.Equal("b;\na;\n", Host.Get(Site + "/??b.js,a.js").Item2);
            // The joined answer is first written under the temp folder of Host.Dir, and that file
            // is the one recorded on the session.
            Assert.StartsWith(Path.Combine(Host.Dir, "temp"), Host.Session(Site + "/merged.js")["x-repliedwithfile"]);
        }

        /// <summary>
        /// Four rules match order. The disabled project and the disabled rule are skipped, and the
        /// rule with the lower Order answers; moving the last rule to Order 0 puts it first.
        /// </summary>
        [Fact]
        public void OnlyEnabledRulesOfEnabledProjectsCountInTheirOrder()
        {
            Host.Reset();
            DataRow off = Host.AddProject("off");
            Host.Add(off, "ResponseRule", "Match", "order", "Action", Host.WriteFile("off.txt", "off"));
            Host.Run(() => off["Enabled"] = false);
            DataRow p = Host.AddProject("p");
            DataRow disabled = Host.Add(p, "ResponseRule", "Match", "order", "Action", Host.WriteFile("d.txt", "disabled"));
            Host.Add(p, "ResponseRule", "Match", "order", "Action", Host.WriteFile("1.txt", "first"));
            DataRow second = Host.Add(p, "ResponseRule", "Match", "order", "Action", Host.WriteFile("2.txt", "second"));
            Host.Run(() => disabled["Enabled"] = false);
            Assert.Equal("first", Host.Get(Site + "/order").Item2);

            Host.Run(() => second["Order"] = 0);
            Assert.Equal("second", Host.Get(Site + "/order").Item2);
        }

        [Fact]
        public void HostOverrideSendsTheRequestToItsIPAndServerIPShowsIt()
        {
            Host.Reset();
            using (Origin origin = new Origin())
            {
                // Name holds space-separated host names matched without regard to case. The
                // request keeps its port but is sent to the entry's IP.
                Host.Add(Host.AddProject("p"), "OverrideHost", "IP", "127.0.0.1", "Name", "other.test Willow.Test");
                string url = string.Format("http://willow.test:{0}/over", origin.Port);
                Assert.Equal("origin:/over", Host.Get(url).Item2);
                Session s = Host.Session(url);
                Assert.Equal("127.0.0.1:" + origin.Port, s["x-overrideHost"]);
                Assert.Equal(DataHandle.DRHostSession["BackColor"], s["ui-backcolor"]);
                // ServerIP reads the address the session was actually sent to.
                Assert.Equal("127.0.0.1", Host.ServerIP(s));
            }
        }

        [Fact]
        public void ExtensionActionsBecomeFlagsAndHeaderReplacements()
        {
            Host.Reset();
            // Extension actions are semicolon-separated name:value pairs. Header replacements
            // carry a further Name: value after the flag name, and other pairs become session
            // flags with their value.
            Host.Add(Host.AddProject("p"), "Extension", "Match", "REGEX:/ext$", "Action", "x-replace-request-header:X-Test: one;x-replace-response-header:X-Reply: two;request-trickle-delay:1");
            using (Origin origin = new Origin())
            {
                Host.Get(origin.Url("/ext"), "X-Test: zero");
                Session s = Host.Session(origin.Url("/ext"));
                // The origin echoes request headers back as X-Echo- headers, which shows the
                // header was replaced before sending.
                Assert.Equal("one", s.oResponse["X-Echo-X-Test"]);
                Assert.Equal("two", s.oResponse["X-Reply"]);
                Assert.Equal("1", s["request-trickle-delay"]);
                Assert.Equal(DataHandle.DRExtenSession["BackColor"], s["ui-backcolor"]);
            }
        }

        [Fact]
        public void HoldersReplaceTheirNamesInAnsweredFiles()
        {
            Host.Reset();
            Host.Add(Host.AddProject("p"), "ResponseRule", "Match", "hold", "Action", Host.WriteFile("h.txt", "hello {who}, {who}"));
            // holders is replaced with a single placeholder, and each occurrence of its name in an
            // answered file becomes its value.
            Host.Run(() => WillowData.holders = new System.Collections.Generic.List<HolderCell> { new HolderCell { Name = "{who}", Value = "world" } });
            Assert.Equal("hello world, world", Host.Get(Site + "/hold").Item2);
        }

        [Fact]
        public void EnabledCheckOffTouchesNothingAndSwitchesTheTabIcon()
        {
            Host.Reset();
            Host.Add(Host.AddProject("p"), "ResponseRule", "Match", "/off", "Action", Host.WriteFile("a.txt", "A"));
            // The Enabled toolbar item hosts a CheckBox. Unchecking it lets requests bypass the
            // rules and changes the Willow tab's image; the finally block re-checks it.
            CheckBox check = Host.Run(() => (CheckBox)((ToolStripControlHost)Host.Tool("Enabled")).Control);
            TabPage page = Host.UI.tabsViews.TabPages["Willow"];
            int enabledIcon = Host.Run(() => page.ImageIndex);
            using (Origin origin = new Origin())
            {
                Host.Run(() => check.Checked = false);
                try
                {
                    Assert.Equal("origin:/off", Host.Get(origin.Url("/off")).Item2);
                    Assert.NotEqual(enabledIcon, Host.Run(() => page.ImageIndex));
                }
                finally
                {
                    Host.Run(() => check.Checked = true);
                }
                Assert.Equal("A", Host.Get(origin.Url("/off")).Item2);
                Assert.Equal(enabledIcon, Host.Run(() => page.ImageIndex));
            }
        }

        [Fact]
        public void MissingFileAnswers404AndABadRegexIsNoMatch()
        {
            Host.Reset();
            DataRow p = Host.AddProject("p");
            // REGEX:( is an invalid pattern and counts as no match, so the origin answers /(
            // itself.
            Host.Add(p, "ResponseRule", "Match", "REGEX:(", "Action", Host.WriteFile("bad.txt", "bad"));
            Host.Add(p, "ResponseRule", "Match", "missing", "Action", Path.Combine(Host.Work, "none.txt"));
            // A merge rule whose listed file is missing answers 404, like a file rule with a
            // missing file.
            Host.Add(p, "ResponseRule", "Match", "merge", "Action", "x", "willowData", Path.Combine(Host.Work, "none.js"));
            Assert.Equal(404, Host.Get(Site + "/missing").Item1);
            Assert.Equal(404, Host.Get(Site + "/merge").Item1);
            using (Origin origin = new Origin())
                Assert.Equal("origin:/(", Host.Get(origin.Url("/(")).Item2);
        }
    }
}
