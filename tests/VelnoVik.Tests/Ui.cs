using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Configuration;
using Stimulsoft.Report.Design;
using VelnoVik;
using Xunit;

// One test's run of VelnoVik's main window, as the program joins it: a database of its own on the SQL Server
// stand-in, Settings.xml pointing at it, the window on an STA thread of its own (under Xvfb), and the test's one
// helper for modal windows: a WinForms timer on that thread that finds each modal form in Application.OpenForms,
// records it (a message box's text goes to Messages) and answers it as the test asks, so that no test waits on one.
sealed class Ui
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly string Root = FindRoot();
    static readonly Process LogoSite = StartLogoSite();

    public readonly SqlServerFixture Server;
    public readonly string Database = "v" + Guid.NewGuid().ToString("N").Substring(0, 16);
    /// <summary>The texts of the message boxes shown, in order.</summary>
    public readonly List<string> Messages = new List<string>();
    /// <summary>The next answers to message boxes; when empty: Yes to Yes/No, No to Yes/No/Cancel ("save changes?"), else OK.</summary>
    public readonly Queue<DialogResult> Replies = new Queue<DialogResult>();
    /// <summary>How any other modal window is answered; None leaves it open (the callback has set it to close itself).</summary>
    public Func<Form, DialogResult> OnDialog = f => DialogResult.Cancel;
    public Form1 Form;
    readonly HashSet<Form> answered = new HashSet<Form>();

    Ui(SqlServerFixture server)
    {
        Server = server;
    }

    public string ConnectionString
    {
        get { return "Data Source=" + Server.ServerName + ";Initial Catalog=" + Database + ";User ID=sa;Password=x"; }
    }

    /// <summary>Runs the test on a new STA thread; bounded: a window still open after the time fails the test.</summary>
    public static void Run(SqlServerFixture server, Action<Ui> test, int seconds = 60)
    {
        Ui ui = new Ui(server);
        Exception error = null;
        Thread thread = new Thread(() =>
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 40 };
            timer.Tick += (s, e) => ui.AnswerDialogs();
            timer.Start();
            try
            {
                test(ui);
            }
            catch (Exception ex)
            {
                error = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
            }
            finally
            {
                timer.Dispose();
                ui.Close();
            }
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(thread.Join(TimeSpan.FromSeconds(seconds)), "the test's window did not finish within " + seconds + " s; open: "
            + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Modal ? " (modal)" : "")))
            + "; messages: " + string.Join(" / ", ui.Messages));
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }

    /// <summary>Prepares the database, points Settings.xml at it and opens the main window (Load, then Shown).</summary>
    public Form1 Start(params string[] sql)
    {
        Exec(sql);
        WriteSettings(Server.ServerName, Database);
        Form = new Form1();
        Form.Show();
        Pump(() => Field<bool>("dataLoaded"));
        return Form;
    }

    public static void WriteSettings(string server, string database)
    {
        XmlSettingsStore settings = new XmlSettingsStore();
        settings.WriteSetting("Ayarlar", "ServerName", server);
        settings.WriteSetting("Ayarlar", "DatabaseName", database);
        settings.WriteSetting("Ayarlar", "Sqluser", "sa");
        settings.WriteSetting("Ayarlar", "Sqlpass", "x");
    }

    /// <summary>PushNotifySQL's tables (the data the reports read and the authorized users): its schema file's batches.</summary>
    public static string[] PushNotifySchema()
    {
        string sql = File.ReadAllText(Path.Combine(Root, "001_PushNotifySQL", "Schema", "PushNotifySQL.sql"));
        return Regex.Split(sql, @"^\s*GO\s*$", RegexOptions.Multiline)
            .Where(b => b.Split('\n').Any(l => l.Trim() != "" && !l.Trim().StartsWith("--"))).ToArray();
    }

    public void Exec(params string[] sql)
    {
        using (SqlConnection connection = new SqlConnection(ConnectionString))
        {
            connection.Open();
            foreach (string statement in sql)
                new SqlCommand(statement, connection).ExecuteNonQuery();
        }
    }

    public DataTable Query(string sql)
    {
        DataTable table = new DataTable();
        using (SqlDataAdapter adapter = new SqlDataAdapter(sql, ConnectionString))
            adapter.Fill(table);
        return table;
    }

    public object Scalar(string sql)
    {
        DataTable table = Query(sql);
        return table.Rows.Count == 0 ? null : table.Rows[0][0];
    }

    // ---- the window, as a user reaches it (its fields and handlers are private: reflection)

    public T Field<T>(string name)
    {
        return (T)typeof(Form1).GetField(name, Any).GetValue(Form);
    }

    public object Call(string method, params object[] args)
    {
        return typeof(Form1).GetMethods(Any).Single(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(Form, args);
    }

    public T Find<T>(string name) where T : Control
    {
        return (T)Form.Controls.Find(name, true).Single();
    }

    public static IEnumerable<Control> All(Control control)
    {
        return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }

    public void Click(string button)
    {
        Button b = Find<Button>(button);
        Assert.True(b.Visible && b.Enabled, button + " is not within reach");
        b.PerformClick();
    }

    public void Menu(string text)
    {
        Find<ToolStrip>("mainToolStrip").Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
    }

    public static void Select(ComboBox combo, string text)
    {
        int index = Enumerable.Range(0, combo.Items.Count).Single(i => combo.GetItemText(combo.Items[i]) == text);
        combo.SelectedIndex = index;
    }

    /// <summary>Opens a control's context menu as a right click does (Mono records the menu's source control then).</summary>
    public static ContextMenuStrip RightClick(Control control)
    {
        ContextMenuStrip menu = control.ContextMenuStrip;
        MethodInfo source = typeof(ContextMenuStrip).GetMethod("SetSourceControl", Any);
        if (source != null)
            source.Invoke(menu, new object[] { control });
        menu.Show(control, new System.Drawing.Point(5, 5));
        return menu;
    }

    public static void CellClick(DataGridView grid, int column, int row)
    {
        typeof(DataGridView).GetMethod("OnCellClick", Any).Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
    }

    public void Tab(int index)
    {
        Find<TabControl>("tabExtender").SelectedIndex = index;
    }

    /// <summary>Lets the window handle its messages until the condition holds (at most a few seconds).</summary>
    public static void Pump(Func<bool> until, int milliseconds = 5000)
    {
        Stopwatch watch = Stopwatch.StartNew();
        do
        {
            Application.DoEvents();
            if (until())
                return;
            Thread.Sleep(10);
        } while (watch.ElapsedMilliseconds < milliseconds);
        Assert.True(until(), "the window did not reach the expected state in time");
    }

    /// <summary>A value the program keeps in its XML values file (GlbLibSrv.XmlDegerYaz: program path + @"\" + "Ayarlar").</summary>
    public static string XmlValue(string key)
    {
        DataSet values = new DataSet();
        using (Stream file = File.OpenRead(XmlValues))
            values.ReadXml(file);
        return (string)values.Tables[0].Select("key = '" + key + "'").Single()["Value"];
    }

    static string XmlValues
    {
        get { return Application.StartupPath + "\\Ayarlar"; }
    }

    // ---- the modal-window helper

    // Each modal form of this thread is answered once; the answer is posted, so that what closing it shows (another
    // box) comes up in the window's own loop, where the timer answers it in turn.
    void AnswerDialogs()
    {
        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
        {
            if (!form.Modal || form.InvokeRequired || answered.Contains(form))
                continue;
            answered.Add(form);
            DialogResult answer;
            FieldInfo text = form.GetType().GetField("msgbox_text", Any);
            if (text != null)
            {
                Messages.Add((string)text.GetValue(form));
                MessageBoxButtons buttons = (MessageBoxButtons)form.GetType().GetField("msgbox_buttons", Any).GetValue(form);
                answer = Replies.Count > 0 ? Replies.Dequeue()
                    : buttons == MessageBoxButtons.YesNo ? DialogResult.Yes : buttons == MessageBoxButtons.YesNoCancel ? DialogResult.No : DialogResult.OK;
            }
            else
            {
                answer = OnDialog(form);
            }
            if (answer != DialogResult.None)
                form.BeginInvoke((Action)(() => form.DialogResult = answer));
        }
    }

    /// <summary>The common dialog (ColorDialog, OpenFileDialog...) whose window this is, or null.</summary>
    public static CommonDialog CommonDialogOf(Form form)
    {
        FieldInfo owner = form.GetType().GetField("owner", Any);
        return owner == null ? null : owner.GetValue(form) as CommonDialog;
    }

    /// <summary>Presses the window's accept button (a common dialog takes its choice that way); for OnDialog.</summary>
    public static DialogResult Accept(Form form)
    {
        IButtonControl accept = form.AcceptButton ?? All(form).OfType<Button>().First(b => b.DialogResult == DialogResult.OK || b.Text == "OK");
        form.BeginInvoke((Action)accept.PerformClick);
        return DialogResult.None;
    }

    /// <summary>Types a file name into a file dialog's window and presses its Open/Save button; for OnDialog.</summary>
    public static DialogResult ChooseFile(Form form, string file)
    {
        CommonDialog dialog = CommonDialogOf(form);
        FieldInfo box = typeof(FileDialog).GetField("fileNameComboBox", Any);
        ((Control)box.GetValue(dialog)).Text = file;
        return Accept(form);
    }

    void Close()
    {
        if (Form != null)
        {
            GlbLibSrv data = Field<GlbLibSrv>("dataService");
            if (data.dbGlobal != null)
                data.dbGlobal.Close();
        }
        foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList())
            form.Dispose();
        // the program makes one main window a run, the runner one a test: each window's designer-save handler goes with it
        typeof(StiDesigner).GetField("SavingReport", Any).SetValue(null, null);
        // what the program writes beside the runner (Application.StartupPath under the test runner)
        foreach (string file in new[] { XmlValues, Application.StartupPath + "\\log.txt" })
            File.Delete(file);
        foreach (string dir in new[] { "Logo", "Yedek" })
        {
            if (Directory.Exists(Path.Combine(Application.StartupPath, dir)))
                Directory.Delete(Path.Combine(Application.StartupPath, dir), true);
        }
    }

    // ---- the logo web site stand-in, reached through http_proxy (set before the first web request of the run)

    static string FindRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs", "LogoSite")))
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        return dir;
    }

    static Process StartLogoSite()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Process site = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Root, "stubs", "LogoSite", "logosite.py") + "\" " + port)
        {
            UseShellExecute = false,
        });
        EventHandler stop = (s, e) => { try { site.Kill(); } catch (InvalidOperationException) { } };
        AppDomain.CurrentDomain.DomainUnload += stop;
        AppDomain.CurrentDomain.ProcessExit += stop;
        Stopwatch watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < 10000)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                    break;
            }
            catch (SocketException)
            {
                Thread.Sleep(50);
            }
        }
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        return site;
    }
}
