// Test helpers: the Fiddler stand-in started once on its own UI thread, with Willow loaded from the
// test folder as the host loads extensions, its proxy on a free port of 127.0.0.1, and dialogs answered.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Fiddler;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: AssemblyFixture(typeof(QualeTor.Tests.HostClose))]

namespace QualeTor.Tests
{
    /// <summary>
    /// The static constructor runs once, on first use, and starts the host UI thread. Every test
    /// then shares that thread, its window and its data.
    /// </summary>
    static class Host
    {
        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The config.xml and data.xml that Willow reads on load are seeded here.
        /// </summary>
        public static readonly string WillowDir = Path.Combine(Dir, "Scripts", "Willow");
        /// <summary>
        /// A scratch folder that Reset deletes and creates again for each test.
        /// </summary>
        public static readonly string Work = Path.Combine(Dir, "work");
        /// <summary>
        /// Read from ListenPort after Startup(0).
        /// </summary>
        public static int Port;
        public static Willow Willow;
        /// <summary>
        /// Answers queued by test threads and taken by the UI thread's timer, so every access holds
        /// the lock.
        /// </summary>
        static readonly List<KeyValuePair<Type, Action<Form>>> answers = new List<KeyValuePair<Type, Action<Form>>>();
        /// <summary>
        /// Written on the UI thread when a dialog is closed without an answer; tests read it after
        /// Run has returned, and Reset clears it.
        /// </summary>
        public static readonly List<string> Unexpected = new List<string>();
        static Thread thread;

        static Host()
        {
            // Windows Explorer's stand-in, as the README's start command puts it on PATH
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(Dir, "..", "..", "stubs", "bin")) + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Directory.CreateDirectory(WillowDir);
            // These files are written before the thread loads extensions, so Willow starts with a
            // temp path and one empty project set.
            File.WriteAllText(Path.Combine(WillowDir, "config.xml"), "<Willow><Other><Name>TempPath</Name><Value>" + Path.Combine(Dir, "temp") + "</Value></Other></Willow>");
            File.WriteAllText(Path.Combine(WillowDir, "data.xml"), "<Willow><dsProject><LastSave /></dsProject></Willow>");
            // the UI thread must not touch Host's statics before this constructor ends
            string dir = Dir;
            ManualResetEvent ready = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                FiddlerApplication.UI = new frmViewer();
                FiddlerApplication.LoadExtensions(dir);
                FiddlerApplication.UI.Show();
                FiddlerApplication.Startup(0);
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                // The timer fires every 50 ms, including inside the modal loop of a dialog opened
                // during Run. That is how a dialog gets answered while the test thread waits in
                // Invoke.
                timer.Tick += (o, e) => { if (ready.WaitOne(0)) AnswerDialogs(); };
                timer.Start();
                // Idle fires once the message loop is running, which releases the constructor.
                Application.Idle += (o, e) => ready.Set();
                Application.Run(FiddlerApplication.UI);
            });
            // WinForms, drag and drop and the clipboard need a single-threaded apartment. Because
            // the thread is a background thread, it cannot keep the process alive.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            // Single throws unless exactly one Willow extension was loaded.
            Willow = FiddlerApplication.Extensions.OfType<Willow>().Single();
            Port = FiddlerApplication.ListenPort;
        }

        // Closes the host window on its thread, so that no control is left to a finalizer.
        public static void Close()
        {
            // Shutdown and Close run on the UI thread. Closing the main form ends Application.Run,
            // so the thread finishes and Join returns.
            UI.Invoke((MethodInvoker)delegate
            {
                FiddlerApplication.Shutdown();
                UI.Close();
            });
            thread.Join();
        }

        public static frmViewer UI
        {
            get { return FiddlerApplication.UI; }
        }

        public static DataSet Data
        {
            get { return DataHandle.DataDS; }
        }

        // Runs on the UI thread, then lets it paint.
        public static void Run(Action action)
        {
            Exception error = null;
            // Invoke waits for the delegate. DoEvents then handles pending messages such as layout
            // and paint, so later hit-tests see the change.
            UI.Invoke((MethodInvoker)delegate
            {
                try
                {
                    action();
                    Application.DoEvents();
                }
                catch (Exception ex)
                {
                    // The exception is caught on the UI thread and rethrown on the caller's thread
                    // with its original stack.
                    error = ex;
                }
            });
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            Run(() => { result = func(); });
            return result;
        }

        // The next dialog of type T that opens is filled in by the action (which closes it).
        public static void Answer<T>(Action<T> fill) where T : Form
        {
            // Entries are matched with IsInstanceOfType in queue order, so Answer<Form> takes the
            // next dialog of any type. Each entry is used once.
            lock (answers)
                answers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), f => fill((T)f)));
        }

        static void AnswerDialogs()
        {
            // The forms are copied to an array first, because answering or closing a form changes
            // OpenForms.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                // Only visible modal dialogs are handled; the main window and non-modal forms are
                // left alone.
                if (form == UI || !form.Visible || !form.Modal)
                    continue;
                Action<Form> fill = null;
                lock (answers)
                {
                    int i = answers.FindIndex(a => a.Key.IsInstanceOfType(form));
                    if (i >= 0)
                    {
                        fill = answers[i].Value;
                        answers.RemoveAt(i);
                    }
                }
                if (fill != null)
                {
                    // The answer runs outside the lock.
                    fill(form);
                }
                else
                {
                    Unexpected.Add(Text(form));
                    form.Close();
                }
            }
        }

        // A dialog's caption and texts (a message box paints its message: read it from the form).
        public static string Text(Form form)
        {
            // A message box's text is read from its private field msgbox_text.
            object message = form.GetType().Name == "MessageBoxForm" ? Field(form, form.GetType(), "msgbox_text") : null;
            return form.Text + ": " + message + string.Join(" ", Controls(form).Select(c => c.Text));
        }

        // The next common dialog (folder or file picker) answers OK with this path.
        public static void AnswerPath(string path)
        {
            Answer<Form>(form =>
            {
                // The picker's form holds the dialog object in its owner field. A folder picker is
                // given the path and closed with OK; a file dialog gets the path typed in and its
                // open or save button clicked.
                object dialog = Field(form, form.GetType(), "owner");
                FolderBrowserDialog folder = dialog as FolderBrowserDialog;
                if (folder != null)
                {
                    folder.SelectedPath = path;
                    form.DialogResult = DialogResult.OK;
                    return;
                }
                ((ComboBox)Field(dialog, typeof(FileDialog), "fileNameComboBox")).Text = path;
                ((Button)Field(dialog, typeof(FileDialog), "openSaveButton")).PerformClick();
            });
        }

        // A private field of Mono's WinForms, as its dialogs keep their parts.
        static object Field(object owner, Type declaring, string name)
        {
            // GetField returns null for an unknown name, so GetValue then throws.
            return declaring.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
        }

        public static ProjectGrid Grid
        {
            // The ProjectGrid is the first control on the Willow tab page.
            get { return (ProjectGrid)UI.tabsViews.TabPages["Willow"].Controls[0]; }
        }

        // A toolbar item of the Willow tab, found by its caption.
        public static ToolStripItem Tool(string caption)
        {
            // Every ToolStrip under the grid is searched, and the first item whose text equals the
            // caption exactly is returned; First throws if none does.
            return Controls(Grid).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == caption);
        }

        public static void ClickMenu(System.Windows.Forms.Menu menu, string text)
        {
            // The first menu item whose text matches exactly is clicked on the UI thread.
            Run(() => menu.MenuItems.Cast<MenuItem>().First(m => m.Text == text).PerformClick());
        }

        public static void Key(Keys keys)
        {
            // The key handler is called directly, so window focus does not matter; the grid's
            // focused view and row decide what acts.
            Run(() => KeyControl.HandleKeyDown(new KeyEventArgs(keys)));
        }

        // Raises a protected Control event method (OnMouseDown, OnDragDrop...) as the window system would.
        public static void Raise(Control control, string method, EventArgs e)
        {
            // The method is looked up on Control, but invoking it dispatches virtually, so the
            // control's own override runs.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        public static IEnumerable<Control> Controls(Control parent)
        {
            // A lazy depth-first walk in which each control comes before its children.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in Controls(c))
                    yield return child;
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // The first control with the name is returned; the cast throws if it is of another
            // type.
            return (T)Controls(parent).First(c => c.Name == name);
        }

        // A fresh state: no projects, Willow enabled, no filter, no dialogs on row adds.
        public static void Reset()
        {
            Run(() =>
            {
                KeyControl.NeedChangedEvent = false;
                DataHandle.IsLocal = true;
                DataHandle.CurUserName = DataHandle.DefUserName;
                SessionControl.IsEnabledWillow = true;
                SessionControl.IsAutoFormat = false;
                Filter.Reset();
                Filter.Enable = false;
                WillowData.holders = null;
                // Project rows are deleted, and AcceptChanges commits the deletions so the rows
                // leave the table.
                foreach (DataRow dr in Data.Tables["Project"].Select())
                    dr.Delete();
                Data.AcceptChanges();
            });
            Unexpected.Clear();
            if (Directory.Exists(Work))
                Directory.Delete(Work, true);
            // Work is emptied after the UI state is reset.
            Directory.CreateDirectory(Work);
        }

        public static DataRow AddProject(string name, bool enabled = true)
        {
            return Run(() =>
            {
                DataTable t = Data.Tables["Project"];
                DataRow dr = t.NewRow();
                // Every project belongs to the single dsProject row seeded from data.xml.
                dr["dsProject_Id"] = Data.Tables["dsProject"].Rows[0]["dsProject_Id"];
                dr["Name"] = name;
                dr["Enabled"] = enabled;
                // The row is added on the UI thread because the grid is bound to this table.
                t.Rows.Add(dr);
                return dr;
            });
        }

        // Adds a row to ResponseRule, OverrideHost or Extension of the project: column, value pairs.
        public static DataRow Add(DataRow project, string table, params object[] values)
        {
            return Run(() =>
            {
                DataTable t = Data.Tables[table];
                DataRow dr = t.NewRow();
                dr["Project_Id"] = project["Project_Id"];
                dr["Enabled"] = true;
                for (int i = 0; i < values.Length; i += 2)
                    dr[(string)values[i]] = values[i + 1];
                t.Rows.Add(dr);
                return dr;
            });
        }

        public static string WriteFile(string name, string text)
        {
            string path = Path.Combine(Work, name);
            // The name may contain subfolders, which are created. The full path returned can serve
            // as a rule's Action.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        // A request through the host's proxy: status code and body.
        public static Tuple<int, string> Get(string url, params string[] headers)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Proxy = new ThroughHost();
            request.Timeout = 20000;
            // No keep-alive, so each request uses its own connection through the proxy.
            request.KeepAlive = false;
            foreach (string h in headers)
                request.Headers.Add(h);
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // An error status such as 404 is returned with its body instead of thrown. A
                // failure with no response still throws.
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                return Tuple.Create((int)response.StatusCode, reader.ReadToEnd());
        }

        // The session the host recorded last for this URL.
        public static Session Session(string url)
        {
            // The URL must match exactly; Last throws if no session was recorded for it.
            return UI.GetAllSessions().Last(s => s.fullUrl == url);
        }

        // The ServerIP cell of the session's row.
        public static string ServerIP(Session s)
        {
            // The column is found by its header text, ServerIP.
            return Run(() => Row(s).SubItems[UI.lvSessions.Columns.Cast<ColumnHeader>().Single(c => c.Text == "ServerIP").Index].Text);
        }

        // The listed session's row in the session list (null when not listed).
        public static ListViewItem Row(Session s)
        {
            // The session list is matched on each item's Tag holding the session.
            return Run(() => UI.lvSessions.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Tag == s));
        }
    }

    // The host's proxy for every address, loopback included.
    sealed class ThroughHost : IWebProxy
    {
        public ICredentials Credentials { get; set; }

        public Uri GetProxy(Uri destination)
        {
            return new Uri("http://127.0.0.1:" + Host.Port);
        }

        public bool IsBypassed(Uri host)
        {
            // No address is bypassed, so loopback requests also go through the host.
            return false;
        }
    }

    public sealed class HostClose : IDisposable
    {
        public void Dispose()
        {
            // As the assembly fixture, this runs once after all tests.
            Host.Close();
        }
    }

    // A small origin server on 127.0.0.1: answers "origin:<path>" and echoes request headers as X-Echo-*.
    sealed class Origin : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly int Port;

        public Origin()
        {
            // A free port is found by binding port 0 and releasing it; HttpListener then takes
            // that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The "*" prefix answers requests for any host name on that port.
            listener.Prefixes.Add(string.Format("http://*:{0}/", Port));
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url(string path)
        {
            return string.Format("http://127.0.0.1:{0}{1}", Port, path);
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try
                {
                    c = listener.GetContext();
                }
                catch (Exception)
                {
                    // GetContext throws once Dispose has closed the listener, which ends the
                    // serving thread.
                    return;
                }
                // A request for "/a.js" gets the body "origin:/a.js".
                byte[] body = Encoding.UTF8.GetBytes("origin:" + c.Request.Url.AbsolutePath);
                foreach (string key in c.Request.Headers.AllKeys)
                    c.Response.AddHeader("X-Echo-" + key, c.Request.Headers[key]);
                // Paths ending in ".js" are served as application/javascript, and everything else
                // as text/plain.
                c.Response.ContentType = c.Request.Url.AbsolutePath.EndsWith(".js") ? "application/javascript" : "text/plain";
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
