/*
 * Drives the host's session list through its context menu and the Filter settings, and checks how
 * Willow's rules and filter change session handling. Each test calls Host.Reset first. It then
 * adds rules with Host.AddProject and Host.Add and sends requests with Host.Get. Selection and
 * filter state are changed inside Host.Run. Select makes one row the only selected item, so the
 * next menu click acts on that session alone. The last test calls Filter.DoFilter directly on
 * sessions built offline by Answered and reads the ui-hide flag it sets.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Fiddler;
using Xunit;

namespace QualeTor.Tests
{
    // Willow's session-menu jobs and flags as the host stand-in honours them.
    public class HostTests
    {
        /// <summary>
        /// Looks up the row before entering Host.Run, then clears any earlier selection so that
        /// this session's row ends up the only one selected.
        /// </summary>
        static void Select(Session s)
        {
            ListViewItem row = Host.Row(s);
            Host.Run(() =>
            {
                Host.UI.lvSessions.SelectedItems.Clear();
                row.Selected = true;
            });
        }

        /// <summary>
        /// An Extension rule with x-breakrequest:true pauses the matching request, so the Get runs
        /// on a background task and stays blocked until the session is resumed from the menu.
        /// </summary>
        [Fact]
        public void ResumeSelectedSessionsReleasesASessionHeldByABreak()
        {
            Host.Reset();
            Host.Add(Host.AddProject("p"), "Extension", "Match", "/held", "Action", "x-breakrequest:true");
            using (Origin origin = new Origin())
            {
                Task<Tuple<int, string>> request = Task.Run(() => Host.Get(origin.Url("/held")));
                Session s = null;
                // Polls up to 100 times at 50 ms, about five seconds, until the session is listed
                // and its second column reads Paused. The condition re-reads the session and its
                // row on each pass because both appear only after the proxy has taken the request.
                for (int i = 0; i < 100 && (s == null || Host.Row(s) == null || Host.Run(() => Host.Row(s).SubItems[1].Text) != "Paused"); i++)
                {
                    Thread.Sleep(50);
                    s = Host.UI.GetAllSessions().FirstOrDefault(x => x.fullUrl == origin.Url("/held"));
                }
                // Waiting 300 ms without a result shows the request is still held rather than
                // answered.
                Assert.False(request.Wait(300));
                Select(s);
                Host.ClickMenu(Host.UI.mnuSessionContext, "Resume Selected Sessions");
                // Once resumed, the request reaches the origin, whose body is origin: followed by
                // the path.
                Assert.True(request.Wait(5000));
                Assert.Equal("origin:/held", request.Result.Item2);
            }
        }

        /// <summary>
        /// Two sessions are made: one answered from the script by a ResponseRule, and one with no
        /// rule, which gives the menu command no file to open.
        /// </summary>
        [Fact]
        public void OpenThisFileOpensTheFileTheSessionWasAnsweredWith()
        {
            Host.Reset();
            string marker = Path.Combine(Host.Work, "opened");
            // The script only touches a marker file, so its run can be seen on disk; chmod makes
            // it executable, which needs a Unix-like system with /bin/sh.
            string script = Host.WriteFile("open.sh", "#!/bin/sh\ntouch '" + marker + "'\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            Host.Add(Host.AddProject("p"), "ResponseRule", "Match", "/open.sh", "Action", script);
            Host.Get("http://willow.test/open.sh");
            Host.Get("http://willow.test/other");

            Select(Host.Session("http://willow.test/other"));
            Host.ClickMenu(Host.UI.mnuSessionContext, "&Open this file");
            // With the unanswered session selected, the status bar reports failure, with the
            // session number following the #.
            Assert.StartsWith("Open Session Fail: #", Host.UI.sbpInfo.Text);

            Select(Host.Session("http://willow.test/open.sh"));
            Host.ClickMenu(Host.UI.mnuSessionContext, "&Open this file");
            Assert.Equal("Open File: " + script, Host.UI.sbpInfo.Text);
            // The script runs outside the test, so its marker is polled for up to about five
            // seconds.
            for (int i = 0; i < 100 && !File.Exists(marker); i++)
                Thread.Sleep(50);
            Assert.True(File.Exists(marker));
        }

        /// <summary>
        /// With the default show mode, a URL term removes matching sessions from the list, yet the
        /// rule still answers the request, so the body is F.
        /// </summary>
        [Fact]
        public void FilterHidesOrHighlightsMatchingSessionsInTheList()
        {
            Host.Reset();
            Host.Add(Host.AddProject("p"), "ResponseRule", "Match", "/f", "Action", Host.WriteFile("f.txt", "F"));
            Host.Run(() =>
            {
                Filter.Enable = true;
                Filter.Url = "hide-me";
            });
            Assert.Equal("F", Host.Get("http://willow.test/f/hide-me").Item2);
            Assert.Null(Host.Run(() => Host.UI.lvSessions.Items.Cast<ListViewItem>().FirstOrDefault(i => ((Session)i.Tag).fullUrl.EndsWith("hide-me"))));

            // Switching to HIGHLIGHT keeps matching rows but paints them red, while the unmatched
            // row keeps another colour.
            Host.Run(() =>
            {
                Filter.Url = "mark-me";
                Filter.Show = FilterShow.HIGHLIGHT;
            });
            Host.Get("http://willow.test/f/mark-me");
            Host.Get("http://willow.test/f/other");
            Assert.Equal(Color.Red.ToArgb(), Host.Run(() => Host.Row(Host.Session("http://willow.test/f/mark-me")).BackColor.ToArgb()));
            Assert.NotEqual(Color.Red.ToArgb(), Host.Run(() => Host.Row(Host.Session("http://willow.test/f/other")).BackColor.ToArgb()));
        }

        /// <summary>
        /// Builds a session that never touches the network. utilCreateResponseAndBypassServer gives
        /// it a response, and the test then sets that response's status and Content-Type. The X-Req
        /// request header gives Filter.Request something to match.
        /// </summary>
        static Session Answered(int code, string type, string requestHeader)
        {
            HTTPRequestHeaders request = new HTTPRequestHeaders();
            request["Host"] = "willow.test";
            request["X-Req"] = requestHeader;
            Session s = new Session(request, new byte[0]);
            s.utilCreateResponseAndBypassServer();
            s.oResponse.headers.SetStatus(code, null);
            s.oResponse["Content-Type"] = type;
            return s;
        }

        /// <summary>
        /// A set ui-hide flag after DoFilter means the session is hidden; an unset flag means it
        /// stays.
        /// </summary>
        [Fact]
        public void FilterRulesCombineByAndOrAndNoMatch()
        {
            Host.Reset();
            Host.Run(() =>
            {
                Filter.Enable = true;
                Filter.Type = "javascript";
                Filter.State = "2xx";
                // With the default combination both Type and State must match. The 200 JavaScript
                // session is hidden; the 404 one fails 2xx and stays.
                Session js200 = Answered(200, "application/javascript", "a"), js404 = Answered(404, "application/javascript", "a");
                Filter.DoFilter(js200);
                Filter.DoFilter(js404);
                Assert.NotNull(js200["ui-hide"]);
                Assert.Null(js404["ui-hide"]);

                // Under OR one matching rule is enough, so the 404 JavaScript session is now
                // hidden by its type, while the 404 CSS session matches neither rule.
                Filter.And = FilterAnd.OR;
                Session css404 = Answered(404, "text/css", "a");
                Filter.DoFilter(js404);
                Filter.DoFilter(css404);
                Assert.NotNull(js404["ui-hide"]);
                Assert.Null(css404["ui-hide"]);

                // Filter.Reset clears Type and State before NOMATCH is tried. NOMATCH inverts the
                // result, so the session whose X-Req header is secret stays and the one with open
                // is hidden.
                Filter.Reset();
                Filter.Request = "X-Req: secret";
                Filter.Match = FilterMatch.NOMATCH;
                Session secret = Answered(200, "text/plain", "secret"), open = Answered(200, "text/plain", "open");
                Filter.DoFilter(secret);
                Filter.DoFilter(open);
                Assert.Null(secret["ui-hide"]);
                Assert.NotNull(open["ui-hide"]);

                // a doubled or trailing space between URL terms is no term that matches every URL
                Filter.Reset();
                Filter.And = FilterAnd.OR;
                Filter.Url = "nothere  elsewhere ";
                Session unlisted = Answered(200, "text/plain", "open");
                Filter.DoFilter(unlisted);
                // Neither real term appears in the URL, so under OR the session stays visible.
                Assert.Null(unlisted["ui-hide"]);

                // With Enable false, DoFilter leaves the ui-hide flag unset.
                Filter.Enable = false;
                Session off = Answered(200, "text/plain", "open");
                Filter.DoFilter(off);
                Assert.Null(off["ui-hide"]);
            });
        }
    }
}
