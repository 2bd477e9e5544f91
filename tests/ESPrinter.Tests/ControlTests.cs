using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

// One test for each thing the control offers a host, through ctlPrinter as the host joins it.
public class ControlTests
{
    [Fact]
    public void PreviewBuildsThePagesAndDrawsThem()
    {
        using (Host h = new Host())
        {
            h.Show();
            Assert.Equal("第 1 页 共 3 页", h.Status);
            Assert.Equal(3, Host.Pages);
            // Record 40 (row 43) goes to page 2, under the repeated header row and the page note.
            Assert.Equal(new[] { "2" }, Host.Query("select p from cell_all where txt = '680.00'"));
            Assert.Equal(new[] { "1", "2" }, Host.Query("select p from cell_all where sh = 1 and txt = '金额' order by p"));
            Assert.Contains("第 2 页 共 3 页", Host.Query("select txt from cell_all where p = 2"));
            int supported, enabled;
            h.Printer.GetInterfaceSafetyOptions(0, out supported, out enabled);
            Assert.Equal(0, enabled & 2); // not safe for untrusted data

            Bitmap page = (Bitmap)h.Render()[0].Image;
            float k;
            using (Graphics g = Graphics.FromImage(page)) k = g.DpiY / 72f;
            // The title cell: left 36, top 36, 470 x 30 points, light blue fill, navy medium border.
            Assert.Equal(Color.FromArgb(204, 229, 255).ToArgb(), page.GetPixel((int)(42 * k), (int)(50 * k)).ToArgb());
            Assert.Equal(Color.Navy.ToArgb(), page.GetPixel((int)(100 * k), (int)(36 * k)).ToArgb());
        }
    }

    [Fact]
    public void NextAndPreviousMoveThePageAndStopAtTheEnds()
    {
        using (Host h = new Host())
        {
            h.Show();
            ToolStripButton next = h.Get<ToolStripButton>("btnNext");
            ToolStripButton pre = h.Get<ToolStripButton>("btnPre");
            Assert.False(pre.Enabled);
            next.PerformClick();
            Assert.Equal("第 2 页 共 3 页", h.Status);
            Assert.True(pre.Enabled);
            next.PerformClick();
            Assert.Equal("第 3 页 共 3 页", h.Status);
            Assert.False(next.Enabled);
            pre.PerformClick();
            pre.PerformClick();
            Assert.Equal("第 1 页 共 3 页", h.Status);
            Assert.Equal(0, h.Get<PrintPreviewControl>("printPreviewControl1").StartPage);
            Assert.False(pre.Enabled);
            Assert.True(next.Enabled);
        }
    }

    [Fact]
    public void ZoomMenuSetsThePreviewZoom()
    {
        using (Host h = new Host())
        {
            h.Show();
            PrintPreviewControl preview = h.Get<PrintPreviewControl>("printPreviewControl1");
            PaperSize paper = ESPrinterMain.Printer.PrinterSettings.DefaultPageSettings.PaperSize;
            double width = preview.Width / (paper.Width * 1.0);
            double height = preview.Height / (paper.Height * 1.0);
            var zooms = new Dictionary<string, double> {
                { "Zoom25", 0.25 }, { "Zoom50", 0.5 }, { "Zoom100", 1 }, { "Zoom200", 2 }, { "Zoom400", 4 }, { "Zoom800", 8 },
                { "ZoomWidthFit", width }, { "ZoomHeightFit", height }, { "ZoomFit", Math.Min(width, height) } };
            foreach (var zoom in zooms)
            {
                h.Get<ToolStripMenuItem>(zoom.Key).PerformClick();
                Assert.Equal(zoom.Value, preview.Zoom, 6);
            }
        }
    }

    [Fact]
    public void PrintButtonSendsThePageRangeToThePrinter()
    {
        using (Host h = new Host("2,2-3|0"))
        {
            h.Show();
            List<bool> pages = new List<bool>();
            PrintPageEventHandler count = (s, e) => pages.Add(ESPrinterMain.Printer.PrintController is StandardPrintController);
            string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            DateTime before = DateTime.Now;
            ESPrinterMain.Printer.PrintPage += count;
            h.Get<ToolStripButton>("btnPrint").PerformClick();
            ESPrinterMain.Printer.PrintPage -= count;
            Assert.Equal(new[] { true, true }, pages);
            Assert.True(h.Printer.Printed);
            Assert.True(h.Printer.PrintTime >= before);
            // The stand-in printer writes the job as a PDF: pages 2 and 3, twice.
            Assert.Equal(4, PdfPages(pdfs, before));
        }
    }

    static int PdfPages(string folder, DateTime after)
    {
        for (int i = 0; i < 120; i++)
        {
            FileInfo pdf = Directory.Exists(folder) ? new DirectoryInfo(folder).GetFiles("*.pdf")
                .Where(f => f.LastWriteTime >= after.AddSeconds(-1)).OrderBy(f => f.LastWriteTime).LastOrDefault() : null;
            if (pdf != null)
            {
                System.Threading.Thread.Sleep(500);
                Process p = Process.Start(new ProcessStartInfo("pdfinfo", "\"" + pdf.FullName + "\"") { RedirectStandardOutput = true, UseShellExecute = false });
                string info = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                string line = info.Split('\n').FirstOrDefault(l => l.StartsWith("Pages:"));
                if (line != null) return int.Parse(line.Substring(6).Trim());
            }
            System.Threading.Thread.Sleep(500);
        }
        return 0;
    }

    [Fact]
    public void PrintNowPrintsEveryPageAndRaisesOnExit()
    {
        using (Host h = new Host("1,0|1", kickOff: false))
        {
            int pages = 0;
            ESPrinterMain.Printer.PrintPage += (s, e) => pages++;
            h.Printer.KickOff();
            Assert.Equal(3, pages);
            Assert.True(h.Printer.Printed);
            Assert.Equal(1, h.Exits);
        }
    }

    [Fact]
    public void SettingsDialogSavesPrintXmlAndTheNextKickOffAppliesIt()
    {
        // PropXml's first sheet is one the dialog does not list: sheet 3, with a paper name and no paper size.
        string sheet3 = "<Sheet sh=\"3\"><Prop PropType=\"0\" PropName=\"PaperName\" PropValue1=\"A4\" PropValue2=\"\" DisplayValue=\"\"/></Sheet>";
        using (Host h = new Host(edit: (n, x) => n == "PropXml.xml" ? x.Replace("<Sheet sh=\"1\">", sheet3 + "<Sheet sh=\"1\">") : x))
        {
            h.Show();
            Host.OnDialog<ESPrinter3.frmRun_PrintConfig>(f =>
            {
                Host.Field<RadioButton>(f, "optHOrientation").PerformClick();
                Host.Field<NumericUpDown>(f, "txtMarginL").Value = 2.5m;
                Host.Field<Button>(f, "btnOk").PerformClick();
            });
            h.Get<ToolStripButton>("btnConfig").PerformClick();
            Host.Pump();
            XmlDocument saved = new XmlDocument();
            saved.Load(Path.Combine(h.Root, "print.xml"));
            XmlNode sheet = saved.SelectSingleNode("rts/rt[@id='sample-expense']/sh[@no='1']");
            Assert.Equal("2", sheet.SelectSingleNode("p[@name='orientation']/@value").Value);
            // Landscape with a 2.5 cm left margin: fewer rows a page, so sheet 1 takes 3 pages.
            Assert.Equal(4, Host.Pages);
            Assert.EndsWith("共 4 页", h.Status);

            using (Host again = new Host(root: h.Root))
            {
                Assert.Equal("2", ESPrinterMain.ghSheets[1]["Orientation"]);
                Assert.StartsWith("71.42", ESPrinterMain.ghSheets[1]["MarginL"]);
                Assert.Equal(4, Host.Pages);
            }
        }
    }

    [Fact]
    public void PaperDialogListsSearchesAndHandsBackTheChosenPaper()
    {
        using (Host h = new Host(kickOff: false))
        {
            List<string> rows = new List<string>();
            List<string> status = new List<string>();
            Color current = Color.Empty;
            bool upEnabled = true;
            Host.OnDialog<frmPub_Paper>(f =>
            {
                DataGridView grid = Host.Field<DataGridView>(f, "Grid");
                foreach (DataGridViewRow row in grid.Rows)
                    rows.Add(row.Cells[0].Value + " " + row.Cells[1].Value + " " + row.Cells[2].Value);
                Label result = Host.Field<Label>(f, "lblResult");
                TextBox search = Host.Field<TextBox>(f, "SearchBox");
                Button up = Host.Field<Button>(f, "UpButton");
                Button down = Host.Field<Button>(f, "DownButton");
                search.Text = "le";
                status.Add(result.Text);
                down.PerformClick();
                status.Add(result.Text);
                int legal = rows.FindIndex(r => r.StartsWith("Legal"));
                current = grid[0, legal].Style.BackColor;
                down.PerformClick();
                status.Add(result.Text);
                up.PerformClick();
                status.Add(result.Text);
                search.Text = "a4";
                status.Add(result.Text);
                search.Text = "zz";
                status.Add(result.Text);
                upEnabled = up.Enabled;
                grid.CurrentCell = grid[0, legal];
                Host.Field<Button>(f, "btnOk").PerformClick();
            });
            PaperSize paper = global::Print.ghPaperSize[9];
            Assert.Equal(DialogResult.OK, new frmPub_Paper().ShowAndReturn(ref paper));
            Assert.Equal("Legal", paper.PaperName);
            Assert.Equal(new[] { "A4 21.00 29.70", "A5 14.80 21.00", "Legal 21.60 35.60", "Letter 21.60 27.90" }, rows.OrderBy(r => r));
            Assert.Equal(new[] { "第 1 条，共 2 条", "第 2 条，共 2 条", "第 1 条，共 2 条", "第 2 条，共 2 条", "第 1 条，共 1 条", "没有找到相关记录" }, status);
            Assert.Equal(Color.Orange, current);
            Assert.False(upEnabled);

            Host.OnDialog<frmPub_Paper>(f => Host.Field<Button>(f, "btnCancel").PerformClick());
            Assert.Equal(DialogResult.Cancel, new frmPub_Paper().ShowAndReturn(ref paper));
            Assert.Equal("Legal", paper.PaperName);
        }
    }

    [Fact]
    public void CloseButtonRaisesOnExit()
    {
        using (Host h = new Host())
        {
            h.Show();
            h.Get<ToolStripButton>("btnExit").PerformClick();
            Assert.Equal(1, h.Exits);
        }
    }

    [Fact]
    public void PicturesArePlacedOnTheirPage()
    {
        // Drawing needs a GDI handle that 64-bit Mono cannot keep; the placement is checked.
        string shape = "<shapes><p Sheet=\"1\" TopLeftCellRow=\"5\" TopLeftCellCol=\"2\" BottomRightCellRow=\"8\" Top=\"3\" Left=\"4\" Width=\"50\" Height=\"60\" Zorder=\"1\" HANDLE=\"7\" src=\"chart/a.png\"/></shapes>";
        using (Host h = new Host(edit: (n, x) => n == "ShapeXml.xml" ? shape : x))
        {
            // Row 5 starts at 36 + 30 + 20 + 20 + 20 = 126 and column 2 at 36 + 90 = 126 points.
            Assert.Equal(new[] { "1,129.0,130.0,7" }, Host.Query("select page || ',' || top || ',' || left || ',' || handle from __shape"));
            Assert.Equal(new[] { "chart/a.png" }, Host.Query("select src from _Shape"));
        }
    }
}
