/*
 * Drives the program's dialogs end to end through Host and checks what they leave behind. Each
 * test resets the shared host, queues answers with Host.Answer, and only then triggers the action
 * that opens the dialog: a key, a toolbar item, a raised grid event or a menu command. Answers
 * must come first because the UI thread's timer fills each modal dialog as it opens, taking the
 * first queued answer whose type matches. A dialog with no answer is closed and its text goes to
 * Host.Unexpected. The tests then check rows in Host.Data, Config values, files on disk and
 * sessions recorded through the proxy.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace QualeTor.Tests
{
    // Each dialog opened where the program opens it, filled in, and what it writes back.
    public class DialogTests
    {
        /// <summary>
        /// Host.Find walks the form's controls depth first and throws if no control has this name.
        /// The control is returned so a caller can set more on it. Callers use this inside answer
        /// actions, which run on the UI thread.
        /// </summary>
        static T Text<T>(Form form, string name, string text) where T : Control
        {
            T control = Host.Find<T>(form, name);
            control.Text = text;
            return control;
        }

        /// <summary>
        /// The click runs inside Host.Run. If it opens a modal dialog, Run returns only after the
        /// timer has answered and closed that dialog.
        /// </summary>
        static void Tool(string caption)
        {
            Host.Run(() => Host.Tool(caption).PerformClick());
        }

        [Fact]
        public void NewAndEditedRowsKeepWhatIsTypedInTheirDialogs()
        {
            Host.Reset();
            // With NeedChangedEvent on, adding a row by key opens its edit dialog; Reset leaves it
            // off.
            Host.Run(() => KeyControl.NeedChangedEvent = true);
            // The finally block turns NeedChangedEvent off again even when an assertion fails, so
            // later tests add rows without dialogs.
            try
            {
                // The answer is queued before Ctrl+P, because the key handler blocks in the modal
                // dialog until the timer fills it.
                Host.Answer<EditProject>(f => { Text<TextBox>(f, "txtName", "typed"); Host.Click(f, "btnOK"); });
                Host.Key(Keys.Control | Keys.P);
                // Reset removed every project, so Single proves that exactly one project was
                // created.
                DataRow p = Host.Data.Tables["Project"].Select().Single();
                Assert.Equal("typed", p["Name"]);

                GridView main = (GridView)KeyControl.GridControl.MainView;
                // Focusing handle 0, the only project, makes the new rule belong to it.
                Host.Run(() => main.FocusedRowHandle = 0);
                // The action is typed into the combo box as free text. The two data lines are
                // joined with CRLF here, but the assertion further down expects
                // Environment.NewLine between them.
                Host.Answer<EditRule>(f => { Text<TextBox>(f, "txtMatch", "m"); Text<ComboBox>(f, "cboAction", "*404"); Text<TextBox>(f, "txtWillowData", "a\r\nb"); Host.Click(f, "btnOK"); });
                Host.Key(Keys.Control | Keys.U);
                // The main view is focused again so that Ctrl+O acts on the project row, not on
                // whichever view the rule add left focused.
                Host.Run(() => KeyControl.GridControl.FocusedView = main);
                Host.Answer<EditHost>(f => { Text<TextBox>(f, "txtIP", "127.0.0.1"); Text<TextBox>(f, "txtName", "a.test b.test"); Host.Click(f, "btnOK"); });
                Host.Key(Keys.Control | Keys.O);
                Host.Run(() => KeyControl.GridControl.FocusedView = main);
                // An extension's fields are stored together as one action list in its Action
                // column.
                Host.Answer<EditExten>(f =>
                {
                    Text<TextBox>(f, "txtMatch", "e");
                    Text<TextBox>(f, "txtReplaceRequestHeader", "X-A: 1");
                    Host.Find<CheckBox>(f, "chkBreakResponse").Checked = true;
                    Host.Click(f, "btnOK");
                });
                Host.Key(Keys.Control | Keys.N);

                DataRow rule = Host.Data.Tables["ResponseRule"].Select().Single();
                // The typed CRLF comes back as Environment.NewLine, so the stored text uses the
                // platform line break.
                Assert.Equal(new object[] { "m", "*404", "a" + Environment.NewLine + "b" }, new[] { rule["Match"], rule["Action"], rule["willowData"] });
                DataRow host = Host.Data.Tables["OverrideHost"].Select().Single();
                Assert.Equal(new object[] { "127.0.0.1", "a.test b.test" }, new[] { host["IP"], host["Name"] });
                // A Count of 2 means only the replaced request header and the break flag are
                // stored; fields left empty in the dialog add no entries.
                ExActionList actions = ExActionList.Parse(Host.Data.Tables["Extension"].Select().Single()["Action"].ToString());
                Assert.Equal("X-A: 1", actions.GetValueByKey("x-replace-request-header"));
                Assert.Equal("true", actions.GetValueByKey("x-breakresponse"));
                Assert.Equal(2, actions.Count);

                // Expanding relation 0 of row 0 creates the rules detail view, and GetDetailView
                // then returns it.
                GridView rules = Host.Run(() => { main.SetMasterRowExpandedEx(0, 0, true); return (GridView)main.GetDetailView(0, 0); });
                Host.Run(() => { KeyControl.GridControl.FocusedView = rules; rules.FocusedRowHandle = 0; });
                // This answer edits the match and then cancels, so the assertion below checks that
                // a cancelled dialog writes nothing back.
                Host.Answer<EditRule>(f => { Text<TextBox>(f, "txtMatch", "changed"); Host.Click(f, "btnCancel"); });
                // A double-click raised on the grid opens the editor for the focused rule in the
                // detail view.
                Host.Run(() => Host.Raise(KeyControl.GridControl, "OnDoubleClick", EventArgs.Empty));
                Assert.Equal("m", rule["Match"]);
                Host.Answer<EditRule>(f => { Text<TextBox>(f, "txtMatch", "changed"); Host.Click(f, "btnOK"); });
                // Ctrl+D opens the same editor for the focused rule; OK writes the change into the
                // row.
                Host.Key(Keys.Control | Keys.D);
                Assert.Equal("changed", rule["Match"]);
                // No dialog opened without a queued answer during the whole sequence.
                Assert.Empty(Host.Unexpected);
            }
            finally
            {
                Host.Run(() => KeyControl.NeedChangedEvent = false);
            }
        }

        [Fact]
        public void ManageHostTurnsLinesIntoHostRowsAndBack()
        {
            Host.Reset();
            // A second project with its own host shows that only the focused project's hosts are
            // replaced.
            DataRow p = Host.AddProject("p");
            DataRow other = Host.AddProject("other");
            Host.Add(p, "OverrideHost", "IP", "10.0.0.1", "Name", "old.test");
            Host.Add(other, "OverrideHost", "IP", "10.0.0.9", "Name", "keep.test");
            string shown = null;
            Host.Answer<frmManHost>(f =>
            {
                // The text box is read before it is overwritten; it lists the existing hosts as
                // "IP name" lines.
                shown = Host.Find<TextBox>(f, "txtHosts").Text;
                Text<TextBox>(f, "txtHosts", "127.0.0.1 a.test b.test\r\n# note\r\n\r\n127.0.0.2 c.test");
                Host.Click(f, "btnOK");
            });
            GridView main = (GridView)KeyControl.GridControl.MainView;
            Host.Run(() =>
            {
                KeyControl.GridControl.FocusedView = main;
                // The handle is found by scanning rows, because grid row order need not match
                // insertion order.
                main.FocusedRowHandle = Enumerable.Range(0, main.RowCount).First(h => main.GetDataRow(h) == p);
                KeyControl.HandleMenuDown("ManHost");
            });
            Assert.Contains("10.0.0.1 old.test", shown);
            DataRow[] hosts = Host.Data.Tables["OverrideHost"].Select("Project_Id = " + p["Project_Id"], "Order ASC");
            Assert.Equal(new[] { "127.0.0.1|a.test b.test", "127.0.0.2|c.test" }, hosts.Select(h => h["IP"] + "|" + h["Name"]));
            // The other project still has its single host.
            Assert.Single(Host.Data.Tables["OverrideHost"].Select("Project_Id = " + other["Project_Id"]));
        }

        [Fact]
        public void ConfigSavesSettingsColoursAndMappingsThatAreReadBack()
        {
            Host.Reset();
            Host.Answer<EditConfig>(f =>
            {
                // The form sets a file name format, the background colour for rule hits and one
                // URL mapping row (type, URL prefix, local folder, extension).
                Text<TextBox>(f, "txtFormatName", "{filename}.pretty.js");
                Text<ComboBox>(f, "cboRuleBackColor", "Yellow");
                Host.Find<DataGridView>(f, "dgvAddRule").Rows.Add("url", "http://map.test/", Host.Work + "/", "js");
                Host.Click(f, "btnOK");
            });
            Tool("Config");
            Assert.Equal("{filename}.pretty.js", Config.GetValue("FormatName"));
            Assert.Equal(Path.Combine(Host.Work, "app.js"), DataHandle.GetAddRuleData(AddRuleType.URL, "http://map.test/app.js").Action);
            Host.Add(Host.AddProject("p"), "ResponseRule", "Match", "yellow", "Action", Host.WriteFile("y.txt", "Y"));
            // A request that hits a rule gets the configured rule colour in its ui-backcolor flag.
            Host.Get("http://willow.test/yellow");
            Assert.Equal("Yellow", Host.Session("http://willow.test/yellow")["ui-backcolor"]);

            // The files are read back into a fresh DataSet, schema first, to prove the settings
            // reached disk and not only memory.
            DataSet read = new DataSet();
            read.ReadXml(Config.sSchemaFile, XmlReadMode.ReadSchema);
            read.ReadXml(Config.sConfigFile, XmlReadMode.IgnoreSchema);
            Assert.Equal("{filename}.pretty.js", read.Tables["Other"].Select("Name = 'FormatName'").Single()["Value"]);
            Assert.Equal("Yellow", read.Tables["MatchShow"].Select("Type = 'rule'").Single()["BackColor"]);
            Assert.Equal("http://map.test/", read.Tables["AddRule"].Select().Single()["URL"]);
        }

        [Fact]
        public void FilterDialogSetsTheFilterAndItPersists()
        {
            Host.Reset();
            Host.Answer<frmFilter>(f =>
            {
                Host.Find<CheckBox>(f, "chkEnable").Checked = true;
                // The pattern "4xx" is stored as the regular expression 4\d{1}\d{1}, with each x
                // turned into one digit class.
                Text<TextBox>(f, "txtState", "4xx");
                Host.Find<RadioButton>(f, "rdoHighlight").Checked = true;
                Host.Click(f, "btnOK");
            });
            Tool("Filter");
            Assert.True(Filter.Enable);
            Assert.Equal(FilterShow.HIGHLIGHT, Filter.Show);
            Host.Get("http://willow.test/none");
            // In highlight mode a session that does not match the filter gets no colour.
            Assert.Null(Host.Session("http://willow.test/none")["ui-backcolor"]);
            Host.Add(Host.AddProject("p"), "ResponseRule", "Match", "/nf", "Action", "*404");
            Host.Get("http://willow.test/nf");
            // The rule answers 404, which matches 4xx, and the matching session is coloured red.
            Assert.Equal("red", Host.Session("http://willow.test/nf")["ui-backcolor"]);
            DataSet read = new DataSet();
            read.ReadXml(Config.sConfigFile);
            Assert.Equal(@"4\d{1}\d{1}", read.Tables["Filter"].Rows[0]["State"]);
        }

        [Fact]
        public void HolderEditorSavesTheHolders()
        {
            Host.Reset();
            // The holder editor opens without being modal, so the timer skips it and the test
            // fills in, saves and closes the form itself.
            Tool("Holder");
            Host.Run(() =>
            {
                EditHolder f = Application.OpenForms.OfType<EditHolder>().Single();
                Host.Find<DataGridView>(f, "dgvHolder").Rows.Add("{name}", "willow");
                Host.Click(f, "btnSave");
                f.Close();
            });
            // Reset cleared the holders in memory, so this value comes from the save.
            Assert.Equal("willow", WillowData.holders.Single(h => h.Name == "{name}").Value);
            // The saved holder file holds the name in double quotes.
            Assert.Contains("\"{name}\"", File.ReadAllText(Config.sHolderFile));
        }

        [Fact]
        public void ACaughtFailureShowsTheErrorDialogWithItsMessage()
        {
            Host.Reset();
            string message = null;
            Host.Answer<frmErrorMessage>(f => { message = Host.Find<Label>(f, "lblMessage").Text; f.Close(); });
            // The .saz file is empty.
            string saz = Host.WriteFile("s.saz", "");
            // The drop is raised directly on the grid. The handler's failure is caught and
            // reported in frmErrorMessage instead of escaping from Raise.
            Host.Run(() => Host.Raise(KeyControl.GridControl, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { saz }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));
            // The label must hold exactly the handler's message for this drop.
            Assert.Equal("暂时不支持saz格式的文件！", message);
        }

        [Fact]
        public void ExportWithNoPackageNameTakesTheDate()
        {
            Host.Reset();
            Host.Add(Host.AddProject("p"), "ResponseRule", "Match", "x", "Action", Host.WriteFile("x.txt", "X"));
            string folder = Path.Combine(Host.Work, "out");
            Directory.CreateDirectory(folder);
            // Answer<Form> matches any dialog, so the order of the three answers must follow the
            // order the dialogs open: the question box, then the folder picker, then the name
            // input. Any mnemonic "&" is removed from the button text before it is compared.
            Host.Answer<Form>(f => Host.Controls(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "No").PerformClick());
            Host.AnswerPath(folder);
            // Cancelling the name input leaves the package unnamed.
            Host.Answer<InputBox>(f => Host.Click(f, "btnCancel"));
            Tool("Export");
            DateTime now = DateTime.Now;
            // The unnamed package is named after the current date without zero padding: month 3,
            // day 7 gives "-3-7.wpkg".
            Assert.True(File.Exists(Path.Combine(folder, string.Format("{0}-{1}-{2}.wpkg", now.Year, now.Month, now.Day))));
            Assert.Empty(Host.Unexpected);
        }

        [Fact]
        public void ReportShowsTheHits()
        {
            Host.Reset();
            // A rule answering 404 makes the request below count as a hit.
            Host.Add(Host.AddProject("p"), "ResponseRule", "Match", "reported", "Action", "*404");
            Host.Get("http://willow.test/reported");
            string[] urls = null;
            // The report grid's Url column is read before the form is closed.
            Host.Answer<frmReport>(f => { urls = Host.Find<DataGridView>(f, "dgvReport").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Url"].Value as string).ToArray(); f.Close(); });
            Tool("Report");
            Assert.Contains("http://willow.test/reported", urls);
        }
    }
}
