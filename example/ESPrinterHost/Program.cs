using System;
using System.IO;
using System.Windows.Forms;

//宿主示例：像嵌入控件的网页或程序那样设置 ctlPrinter 并启动
static class Program
{
    //用法: ESPrinterHost.exe 报表文件夹 [Options，默认 "1,0|0"]
    [STAThread]
    static void Main(string[] args)
    {
        string folder = Path.GetFullPath(args.Length > 0 ? args[0] : ".");
        Form form = new Form();
        form.Text = "ESPrinter";
        form.Width = 900;
        form.Height = 700;
        ctlPrinter printer = new ctlPrinter();
        printer.Dock = DockStyle.Fill;
        form.Controls.Add(printer);
        printer.TpXml = File.ReadAllText(Path.Combine(folder, "TpXml.xml"));
        printer.RcXml = File.ReadAllText(Path.Combine(folder, "RcXml.xml"));
        printer.PropXml = File.ReadAllText(Path.Combine(folder, "PropXml.xml"));
        printer.ShapeXml = File.ReadAllText(Path.Combine(folder, "ShapeXml.xml"));
        printer.RootPath = folder;
        printer.App = 0;
        printer.Options = args.Length > 1 ? args[1] : "1,0|0";
        bool exited = false;
        printer.OnExit += delegate { exited = true; form.Close(); };
        printer.KickOff();
        if (!exited) Application.Run(form);
    }
}
