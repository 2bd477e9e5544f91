/*
 * Runs the control the way a host does: the constructor loads the four sample report files found
 * by walking up from the test's base directory, passes each through an optional edit, points the
 * control at its own root directory and may call KickOff. Tests then read the results through
 * static SQL queries on LocalDB.Database, through private fields read by reflection and the status
 * label, or by rendering pages with a preview controller. The assembly attribute runs tests one at
 * a time, which matters because Query, Pages and Render go through static LocalDB and
 * ESPrinterMain members that every Host shares.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CLDBCommon;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the host's part, as example/ESPrinterHost does, on a copy of example/report.
class Host : IDisposable
{
    public readonly ctlPrinter Printer = new ctlPrinter();
    public readonly string Root;
    /// <summary>
    /// Counts how often the control raised OnExit; the handler added in the constructor increments
    /// it.
    /// </summary>
    public int Exits;
    /// <summary>
    /// True only when no root was passed in, so Dispose deletes only a directory this Host created
    /// and leaves a caller's directory in place.
    /// </summary>
    readonly bool ownsRoot;
    Form form;

    public static string Report(string name)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        // Climbs one parent at a time until a directory holds example/report.
        while (!Directory.Exists(Path.Combine(dir, "example", "report")))
            dir = Path.GetDirectoryName(dir);
        return File.ReadAllText(Path.Combine(dir, "example", "report", name));
    }

    // edit changes the sample's XML before KickOff: (file name, xml) -> xml.
    public Host(string options = "1,0|0", Func<string, string, string> edit = null, bool kickOff = true, string root = null)
    {
        ownsRoot = root == null;
        // The "N" format gives 32 hex digits without dashes, so each Host gets a fresh directory
        // of its own.
        Root = root ?? Path.Combine(Path.GetTempPath(), "esprinter-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Root);
        if (edit == null) edit = (n, x) => x;
        // Each file's name goes to the edit along with its XML, so one edit function can change
        // just one of the four.
        Printer.TpXml = edit("TpXml.xml", Report("TpXml.xml"));
        Printer.RcXml = edit("RcXml.xml", Report("RcXml.xml"));
        Printer.PropXml = edit("PropXml.xml", Report("PropXml.xml"));
        Printer.ShapeXml = edit("ShapeXml.xml", Report("ShapeXml.xml"));
        Printer.RootPath = Root;
        Printer.App = 0;
        Printer.Options = options;
        Printer.OnExit += delegate { Exits++; };
        // With kickOff false the control is configured but KickOff is left to the caller.
        if (kickOff) Printer.KickOff();
    }

    // Shows the control in a form and lets the preview render.
    public void Show()
    {
        form = new Form();
        form.Width = 900;
        form.Height = 700;
        Printer.Dock = DockStyle.Fill;
        form.Controls.Add(Printer);
        form.Show();
        Pump();
    }

    public static void Pump()
    {
        // Thirty rounds of DoEvents with 10 ms sleeps, at least 300 ms, let queued layout and
        // paint messages run.
        for (int i = 0; i < 30; i++)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
    }

    // Renders the Options' page range through the control's own PrintDocument onto bitmaps.
    public PreviewPageInfo[] Render()
    {
        // Reads the private Print field and resets its current page before printing.
        Get<clsPrinter>("Print").ResetCurPage();
        PreviewPrintController preview = new PreviewPrintController();
        // PreviewPrintController draws the pages to in-memory images, and GetPreviewPageInfo
        // returns one entry per page printed.
        ESPrinterMain.Printer.PrintController = preview;
        ESPrinterMain.Printer.Print();
        return preview.GetPreviewPageInfo();
    }

    public T Get<T>(string field)
    {
        return Field<T>(Printer, field);
    }

    public static T Field<T>(object o, string field)
    {
        // GetField finds only a non-public instance field declared on the object's runtime type;
        // with no such field it returns null and the call fails.
        return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    public string Status
    {
        get { return Get<ToolStripStatusLabel>("ssrLabel1").Text; }
    }

    public static List<string> Query(string sql)
    {
        List<string> values = new List<string>();
        using (IESRecordset rs = LocalDB.Database.ExecQuery(sql))
        {
            // Collects the text of column 0 from each row until eof.
            for (; !rs.eof; rs.MoveNext()) values.Add(rs.get_fieldsText(0));
        }
        return values;
    }

    public static int Pages
    {
        // Counts the distinct page numbers p in cell_all; the query yields one row.
        get { return int.Parse(Query("select count(distinct p) from cell_all")[0]); }
    }

    // Runs action once a modal dialog of type T is open.
    public static void OnDialog<T>(Action<T> action) where T : Form
    {
        // Assigned null first so the delegate can refer to itself when unsubscribing.
        EventHandler idle = null;
        idle = delegate
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f is T && f.Visible)
                {
                    // Unsubscribes before calling action, so action runs once even if it pumps
                    // messages that raise Idle again.
                    Application.Idle -= idle;
                    action((T)f);
                    return;
                }
            }
        };
        Application.Idle += idle;
    }

    public void Dispose()
    {
        if (form != null) form.Dispose();
        if (ownsRoot) Directory.Delete(Root, true);
    }
}
