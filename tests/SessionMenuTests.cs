/*
 * Runs the host session-menu commands Save Selected Sessions... and Formatter on sessions fetched
 * from a local origin, and toggles Rules > Formatter for automatic formatting. Select looks up
 * each URL's row and, on the UI thread, selects exactly those rows. Each command's result is read
 * from saved files, new rule rows or the status bar.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fiddler;
using Xunit;

namespace QualeTor.Tests
{
    // "Save Selected Sessions..." and "Formatter" from the host's session menu, Rules > Formatter.
    public class SessionMenuTests
    {
        static void Select(params string[] urls)
        {
            ListViewItem[] rows = urls.Select(u => Host.Row(Host.Session(u))).ToArray();
            Host.Run(() =>
            {
                Host.UI.lvSessions.SelectedItems.Clear();
                foreach (ListViewItem row in rows)
                    row.Selected = true;
            });
        }

        [Fact]
        public void SaveSelectedSessionsWritesTheFilesAndAProjectOfRules()
        {
            Host.Reset();
            string folder = Path.Combine(Host.Work, "saved");
            using (Origin origin = new Origin())
            {
                // Both a query string and a path ending in / are covered, since each changes the
                // saved file name.
                Host.Get(origin.Url("/s/app.js?v=2"));
                Host.Get(origin.Url("/s/"));
                Select(origin.Url("/s/app.js?v=2"), origin.Url("/s/"));
                Host.AnswerPath(folder);
                Host.ClickMenu(Host.UI.mnuSessionContext, "Save Selected Sessions...");

                // The query is dropped from the file name, and a path ending in / is saved as
                // index.html.
                Assert.Equal("origin:/s/app.js", File.ReadAllText(Path.Combine(folder, "s", "app.js")));
                Assert.Equal("origin:/s/", File.ReadAllText(Path.Combine(folder, "s", "index.html")));
                DataRow project = Host.Data.Tables["Project"].Select().Single();
                DataRow[] rules = Host.Data.Tables["ResponseRule"].Select("Project_Id = " + project["Project_Id"], "Order ASC");
                // One rule is added per session, in selection order; it matches the full URL,
                // query included, and points at the saved file.
                Assert.Equal(new[] { origin.Url("/s/app.js?v=2"), origin.Url("/s/") }, rules.Select(r => r["Match"]));
                Assert.Equal(Path.Combine(folder, "s", "app.js"), rules[0]["Action"]);
                Assert.StartsWith("Save All Selected Session!", Host.UI.sbpInfo.Text);
            }
        }

        [Fact]
        public void FormatterReachesTheScriptEngineAndReportsItsFailure()
        {
            Host.Reset();
            using (Origin origin = new Origin())
            {
                Host.Get(origin.Url("/f.js"));
                Select(origin.Url("/f.js"));
                Host.ClickMenu(Host.UI.mnuSessionContext, "Formatter");
                // Formatting this session fails, and the status bar names its session number.
                Assert.Equal("Failure Formating in Session #" + Host.Session(origin.Url("/f.js")).id, Host.UI.sbpInfo.Text);

                // Rules > Formatter switches automatic formatting on, and the second click in
                // finally switches it off again. While it is on, this response still comes through
                // with its body unchanged.
                Host.ClickMenu(Host.UI.mnuRules, "Formatter");
                try
                {
                    Assert.True(SessionControl.IsAutoFormat);
                    Assert.Equal("origin:/auto.js", Host.Get(origin.Url("/auto.js")).Item2);
                }
                finally
                {
                    Host.ClickMenu(Host.UI.mnuRules, "Formatter");
                }
                Assert.False(SessionControl.IsAutoFormat);
            }
        }
    }
}
