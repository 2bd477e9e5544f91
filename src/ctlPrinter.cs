/*
 * Hosts a print preview and print engine inside a Windows Forms user control that is exposed to
 * COM and fed entirely by XML strings from its host. The host sets TpXml, RcXml, PropXml,
 * ShapeXml, Options and usually RootPath, PrinterName and App, then calls KickOff. KickOff merges
 * per-sheet paper settings saved in print.xml into PropXml, then hands all the strings to a
 * PrinterBook for initialisation and gives the page count to a clsPrinter that draws each page.
 * The PrintDocument in ESPrinterMain.Printer drives both the on-screen preview and real printing
 * through the two handlers attached in the constructor. When Options carries a print-now flag, the
 * control hides its toolbar, prints at once and raises OnExit; otherwise the user pages, zooms,
 * reconfigures (which rewrites print.xml and rebuilds) and closes from the toolbar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Runtime.InteropServices;
using CLParams;
using System.Xml;

/// <summary>
/// Gives the control a fixed COM class identity and publishes IPrinterEvents as the event interface
/// COM clients can sink.
/// </summary>
[
    GuidAttribute("F4B345C1-9D1F-48BE-BBB9-1E50C31263D9"),
    ComSourceInterfaces(typeof(IPrinterEvents)),
]


public class ctlPrinter : UserControl, IObjectSafety
{
    #region  var
    /// <summary>
    /// Raised after a print-now run in ClosePrinter and by the close button; it is invoked
    /// directly, so a handler has to be attached before either of those can happen.
    /// </summary>
    public event EventHandler OnExit;

    /// <summary>
    /// Template XML; ConfigPrint reads the sheet list from its WebContent/bk element, and
    /// ClosePrinter passes it on to the book.
    /// </summary>
    string _TpXml = "";
    public string TpXml
    {
        get
        {
            return _TpXml;
        }
        set
        {
            _TpXml = value;
        }
    }
    string _RcXml = "";
    public string RcXml
    {
        get
        {
            return _RcXml;
        }
        set
        {
            _RcXml = value;
        }
    }
    /// <summary>
    /// Property XML whose root must contain an RT element with an RtId attribute and Sheet children
    /// keyed by an sh attribute; mnPrinterSetup and ConfigPrint both rewrite it in place.
    /// </summary>
    string _PropXml = "";
    public string PropXml
    {
        get
        {
            return _PropXml;
        }
        set
        {
            _PropXml = value;
        }
    }
    string _OpStackXml = "";
    public string OpStackXml
    {
        get
        {
            return _OpStackXml;
        }
        set
        {
            _OpStackXml = value;
        }
    }
    /// <summary>
    /// Only the part before the first '|' is stored, so code that reads Options back, such as the
    /// EndsWith test in ConfigPrint, sees that part alone.
    /// </summary>
    string _Options = "";
    public string Options
    {
        get
        {
            return _Options;
        }
        set
        {
            // "abc|1" stores "abc" and turns print-now on, "abc|0" stores "abc" and turns it off,
            // and plain "abc" leaves _PrintNow at its previous value and only clears
            // _OptionsFound.
            string[] temps = value.Split('|');
            _Options = temps[0];
            if (temps.Length > 1)
            {
                _PrintNow = temps[1] != "0";
                _OptionsFound = true;
            }
            else
            {
                _OptionsFound = false;
            }
            // Setting Options immediately switches between the toolbar layout and the splash
            // layout.
            LayoutView(_PrintNow);
        }
    }
    string _ShapeXml = "";
    public string ShapeXml
    {
        get
        {
            return _ShapeXml;
        }
        set
        {
            _ShapeXml = value;
        }
    }
    /// <summary>
    /// Print draws the pages and tracks the current page, while book holds the loaded data; both
    /// receive their message callbacks in the constructor.
    /// </summary>
    clsPrinter Print = new clsPrinter();
    PrinterBook book = new PrinterBook();
    int _App = 0;
    public int App
    {
        get
        {
            return _App;
        }
        set
        {
            _App = value;
        }
    }


    /// <summary>
    /// Set only when a print succeeds, together with Printed.
    /// </summary>
    DateTime _PrintTime;
    public DateTime PrintTime
    {
        get
        {
            return _PrintTime;
        }
    }
    bool _PrintNow;
    public bool PrintNow
    {
        get
        {
            return _PrintNow;
        }
    }
    /// <summary>
    /// True when the last Options value had a '|' part; ClosePrinter shows its completion message
    /// only when this is false.
    /// </summary>
    bool _OptionsFound;
    private float _SplashWidth;
    public float SplashWidth
    {
        get
        {
            return _SplashWidth;
        }
        private set
        {
            _SplashWidth = value;
        }
    }
    private float _SplashHeight;
    public float SplashHeight
    {
        get
        {
            return _SplashHeight;
        }
        private set
        {
            _SplashHeight = value;
        }
    }
    private Image _ImgShape;
    public Image ImgShape
    {
        get
        {
            return _ImgShape;
        }
        set
        {
            _ImgShape = value;
        }
    }
    private string OldPrinter = "";
    /// <summary>
    /// Write-only; a non-empty value overrides whatever printer mnPrinterSetup picked from
    /// print.xml.
    /// </summary>
    private string _PrinterName = "";
    public string PrinterName
    {
        set
        {
            _PrinterName = value;
        }
    }

    /// <summary>
    /// Folder that holds print.xml and receives PrinterBook.db; file paths are formed by appending
    /// a backslash and the file name.
    /// </summary>
    string _RootPath = "";
    public string RootPath
    {
        get
        {
            return _RootPath;
        }
        set
        {
            _RootPath = value;
        }
    }

    bool _Printed;
    public bool Printed
    {
        get
        {
            return _Printed;
        }
    }
    #endregion
    /// <summary>
    /// Attaches the page and page-settings handlers once to a fresh PrintDocument, so every preview
    /// render and every real print of it goes through mnPrinter_Print and
    /// printDoc_QueryPageSettings.
    /// </summary>
    public ctlPrinter()
    {
        InitializeComponent();
        Print.MessageBox = msg;
        Print.popupMsg = popupMsg;
        book.popupMsg = popupMsg;
        ESPrinterMain.Printer = new PrintDocument();
        ESPrinterMain.Printer.PrintPage += new PrintPageEventHandler(mnPrinter_Print);
        ESPrinterMain.Printer.QueryPageSettings += new System.Drawing.Printing.QueryPageSettingsEventHandler(printDoc_QueryPageSettings);
        // The database dump button stays hidden unless something else shows it.
        btnDumpDB.Visible = false;
        _Printed = false;
        // Paper information is loaded only at run time so the designer can create the control
        // without it.
        if (!IsDesignMode())
        {
            global::Print.GetPaperInfo();
        }
    }

    /// <summary>
    /// DesignMode on a nested control reflects only its own site, so the parent chain is walked as
    /// well.
    /// </summary>
    private bool IsDesignMode()
    {

        // ComponentModel::LicenseManager::UsageMode will tell you what mode it is in:
        if ((this.DesignMode) || LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            return true;
        // Check whether controls parent or container is in design mode:
        Control c = this;
        while (null != c)
        {
            if (null != c.Site && c.Site.DesignMode)
                return true;
            c = c.Parent;
        }
        return false;
    }

    /// <summary>
    /// Routes book and printer messages to the second status slot.
    /// </summary>
    private void popupMsg(string text)
    {
        statusMsg("", text);
    }
    private void msg(string sMsg, string Title)
    {
        MessageBox.Show(sMsg, Title);
    }
    /// <summary>
    /// 开始打印初始化工作
    /// </summary>
    public bool KickOff()
    {
        try
        {
            // Remembers the printer in use before print.xml or PrinterName can change it.
            OldPrinter = ESPrinterMain.Printer.PrinterSettings.PrinterName;
            mnPrinterSetup();
            // The order matters: print.xml settings are applied first, then an explicit
            // PrinterName wins over them.
            if ((_PrinterName != null && _PrinterName != ""))
            {
                ESPrinterMain.Printer.PrinterSettings.PrinterName = _PrinterName;
            }
            LocalDB.CreateDba("_ESPrint");
            // Passing false makes Preview attach the document to the preview control for the first
            // time instead of only refreshing it.
            ClosePrinter(false);
            return true;
        }
        catch (Exception err)
        {
            throw err;
        }
    }

    private void mnPrinterSetup()
    {
        XmlDocument doc = new XmlDocument();
        // Without print.xml nothing is changed and PropXml keeps its current content.
        if (!File.Exists(RootPath + @"\print.xml")) return;
        try
        {
            doc.Load(RootPath + @"\print.xml");
        }
        catch (Exception err)
        {
            throw err;
        }
        // Keeps the print.xml root element in hand before the same XmlDocument is reloaded with
        // PropXml, which reuses the document object.
        XmlElement docRoot = doc.DocumentElement;

        doc.LoadXml(_PropXml);
        XmlElement rtMemoRoot = (XmlElement)doc.DocumentElement.SelectSingleNode("RT");
        string rt = rtMemoRoot.GetAttribute("RtId");

        // Without an rt entry for this RtId the method stops and PropXml is left untouched.
        if (docRoot.SelectSingleNode(string.Format("rt[@id='{0}']", rt)) == null) return;
        docRoot = (XmlElement)docRoot.SelectSingleNode(string.Format("rt[@id='{0}']", rt));
        string pt = docRoot.GetAttribute("printer");
        // An empty printer attribute falls back to the current printer, so the RT element always
        // gets a Printer value.
        if (string.IsNullOrEmpty(pt))
            pt = ESPrinterMain.Printer.PrinterSettings.PrinterName;
        rtMemoRoot.SetAttribute("Printer", pt);

        // The document switches only to a printer that is installed; otherwise the current one
        // stays selected, though the Printer attribute still records the saved name.
        for (int j = 0; j < System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count; j++)
        {
            if (System.Drawing.Printing.PrinterSettings.InstalledPrinters[j] == pt)
            {
                ESPrinterMain.Printer.PrinterSettings.PrinterName = pt;
                break;
            }
        }

        // orientation and shj live outside the loop, so an sh element without an orientation or a
        // no attribute inherits the previous sheet's value.
        string orientation = "";
        int shj = 0;
        for (int j = 0; j < docRoot.ChildNodes.Count; j++)
        {

            string paper = "";
            // Numeric settings default to 0 and string settings to empty, and UpdateAttr skips
            // both, so a setting absent from print.xml leaves PropXml as it was.
            int papersize = 0;
            string margin = "";
            string ignorecolor = "";
            int paperwidth = 0;
            int paperheight = 0;
            XmlElement shNode = (XmlElement)docRoot.ChildNodes[j];
            if (!string.IsNullOrEmpty(shNode.GetAttribute("no")))
                shj = int.Parse(shNode.GetAttribute("no"));
            for (int k = 0; k < shNode.ChildNodes.Count; k++)
            {
                XmlElement pNode = (XmlElement)shNode.ChildNodes[k];
                switch (pNode.GetAttribute("name"))
                {
                    case "paper":
                        paper = pNode.GetAttribute("value");
                        break;
                    case "papersize":
                        // int.Parse throws on a non-numeric value, which escapes to KickOff or
                        // ConfigPrint.
                        papersize = int.Parse(pNode.GetAttribute("value"));
                        break;
                    case "margin":
                        margin = pNode.GetAttribute("value");
                        break;
                    case "orientation":
                        orientation = pNode.GetAttribute("value");
                        break;
                    case "ignorecolor":
                        ignorecolor = pNode.GetAttribute("value");
                        break;
                    case "paperwidth":
                        paperwidth = int.Parse(pNode.GetAttribute("value"));
                        break;
                    case "paperheight":
                        paperheight = int.Parse(pNode.GetAttribute("value"));
                        break;
                    default:
                        break;
                }
            }

            // Only sheets already present in PropXml receive settings; no Sheet element is created
            // for an unknown number.
            if (rtMemoRoot.SelectSingleNode(string.Format("Sheet[@sh='{0}']", shj)) != null)
            {

                XmlElement sheet = (XmlElement)rtMemoRoot.SelectSingleNode(string.Format("Sheet[@sh='{0}']", shj));
                UpdateAttr(sheet, "PaperName", paper);
                UpdateAttr(sheet, "PaperSize", papersize);
                UpdateAttr(sheet, "Margin", margin);
                UpdateAttr(sheet, "Orientation", orientation);
                UpdateAttr(sheet, "IgnoreColor", ignorecolor);
                UpdateAttr(sheet, "PaperWidth", paperwidth);
                UpdateAttr(sheet, "PaperHeight", paperheight);
            }
        }
        // The parent of RT is the document root, so the whole updated property document replaces
        // _PropXml.
        _PropXml = rtMemoRoot.ParentNode.OuterXml;
    }

    private void ClosePrinter(bool flag)
    {
        // The local table has to exist before the book is initialised from the XML.
        LocalDB.CreateTab();
        book.App = _App;
        book.TpXml = _TpXml;
        book.RcXml = _RcXml;
        book.PropXml = _PropXml;
        book.ShapeXml = _ShapeXml;
        book.Options = _Options;
        book.RootPath = RootPath;
        // A failed book initialisation is raised as an exception that carries the book's error
        // text.
        if (!book.tbInit(App))
        {
            throw new Exception(book.ErrDesc);
        }

        // The page count must be set before ResetCurPage and before the preview renders, because
        // the page handler draws from this state.
        Print.PageNum = book.PagesNum();
        Print.Options = _Options;
        Print.ResetCurPage();
        Preview(flag);
        // In print-now mode the real print runs straight after the preview is set up, and then the
        // wait label is hidden.
        if (_PrintNow)
        {
            bool tbPrinted = mnPrintDoc();
            lblMsg.Visible = false;
            if (tbPrinted && !_OptionsFound)
            {
                MessageBox.Show(ResourceExternal.Name(22615), ResourceExternal.Name(14));
            }

        }

        // Print-now runs always end by raising OnExit, whether or not the print succeeded.
        if (_PrintNow)
            OnExit(null, null);
    }

    private void Preview(bool bType)
    {
        // StandardPrintController renders without the framework's printing status dialog, for both
        // preview and real output.
        ESPrinterMain.Printer.PrintController = new StandardPrintController();

        // True is used after reconfiguration: the document is already attached, so the start page
        // is set and InvalidatePreview re-renders the pages with the new settings.
        if (bType)
        {
            //预览控件赋值
            printPreviewControl1.StartPage = Print.CurPage;
            printPreviewControl1.InvalidatePreview();
        }
        else
        {
            //预览控件赋值
            printPreviewControl1.Document = ESPrinterMain.Printer;
        }
    }


    /// <summary>
    /// 设置打印或显示页的参数（不需要重复处理）
    /// </summary>
    /// <param name="sender">事件来源。</param>
    /// <param name="e">描述窗体上所有打印或显示事件。不能被继承</param>
    private void printDoc_QueryPageSettings(object sender, System.Drawing.Printing.QueryPageSettingsEventArgs e)
    {
        // Each page's paper and margins come from Print, so sheets with different settings can
        // share one document.
        Print.SetPageSettings(e);
    }
    /// <summary>
    /// 逐页预览打印事件，最主要的事件
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件 通过事件e参数可以获取当前图像的绘图对象graphics</param>
    private void mnPrinter_Print(object sender, System.Drawing.Printing.PrintPageEventArgs e)
    {
        //设置GDI文件为“点”方便与屏幕分辨率对应
        e.Graphics.PageUnit = GraphicsUnit.Point;

        //设置指定文本呈现的模式，呈现与GDI+抗锯齿文本。
        e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

        //利用消除锯齿的文本呈现来质计文本质量。
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

        //文件打印开始进入循环打印后续的页面图形
        if (Print.DrawPages(_PrintNow, e))
        {
            RefreshBtnByPageNum();
            statusMsg(Print.Status);
        }
    }

    /// <summary>
    /// 打印调用的功能
    /// </summary>
    private void LayoutView(bool bPrintNow)
    {
        // Print-now mode hides the toolbar and status bar and shows the splash picture; preview
        // mode does the opposite.
        this.toolStrip1.Visible = !bPrintNow;
        this.statusStrip1.Visible = !bPrintNow;
        picSplash.Visible = bPrintNow;
    }

    /// <summary>
    /// Zero means "not set", so an existing value is never overwritten with 0; an existing Prop
    /// without PropValue1 is also left alone, and a missing Prop is appended with PropType "0" and
    /// empty PropValue2 and DisplayValue.
    /// </summary>
    private void UpdateAttr(XmlElement prop, string atName, int atValue)
    {
        if (atValue == 0)
            return;
        if (prop.SelectSingleNode(string.Format("Prop[@PropName='{0}']", atName)) != null)
        {
            if (prop.SelectSingleNode(string.Format("Prop[@PropName='{0}']", atName)).Attributes.GetNamedItem("PropValue1") != null)
            {
                prop.SelectSingleNode(string.Format("Prop[@PropName='{0}']", atName)).Attributes.GetNamedItem("PropValue1").Value = atValue.ToString();
            }
        }
        else
        {
            XmlElement xe = prop.OwnerDocument.CreateElement("Prop");
            xe.SetAttribute("PropType", "0");
            xe.SetAttribute("PropName", atName);
            xe.SetAttribute("PropValue1", atValue.ToString());
            xe.SetAttribute("PropValue2", "");
            xe.SetAttribute("DisplayValue", "");
            prop.AppendChild(xe);
        }
    }
    /// <summary>
    /// Same rules as the integer overload, with null or empty string standing for "not set".
    /// </summary>
    private void UpdateAttr(XmlElement prop, string atName, string atValue)
    {
        if (string.IsNullOrEmpty(atValue))
            return;
        if (prop.SelectSingleNode(string.Format("Prop[@PropName='{0}']", atName)) != null)
        {
            if (prop.SelectSingleNode(string.Format("Prop[@PropName='{0}']", atName)).Attributes.GetNamedItem("PropValue1") != null)
            {
                prop.SelectSingleNode(string.Format("Prop[@PropName='{0}']", atName)).Attributes.GetNamedItem("PropValue1").Value = atValue;
            }
        }
        else
        {
            XmlElement xe = prop.OwnerDocument.CreateElement("Prop");
            xe.SetAttribute("PropType", "0");
            xe.SetAttribute("PropName", atName);
            xe.SetAttribute("PropValue1", atValue);
            xe.SetAttribute("PropValue2", "");
            xe.SetAttribute("DisplayValue", "");
            prop.AppendChild(xe);
        }
    }
    /// <summary>
    /// Previous and Next are enabled from Print's own movement flags, so they follow its current
    /// page.
    /// </summary>
    private void RefreshBtnByPageNum()
    {
        if (Print == null)
        {
            btnPre.Enabled = false;
            btnNext.Enabled = false;
        }
        else
        {
            btnPre.Enabled = Print.CanMoveLast;
            btnNext.Enabled = Print.CanMoveNext;
        }
    }

    /// <summary>
    /// Used by print-now runs; returns the result so ClosePrinter can decide on the completion
    /// message.
    /// </summary>
    private bool mnPrintDoc()
    {

        if (Print.mnFilePrint())
        {
            _Printed = true;
            _PrintTime = DateTime.Now;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Toolbar print: records Printed and PrintTime only when the print succeeds.
    /// </summary>
    private void btnPrint_Click(object sender, EventArgs e)
    {
        if (Print.mnFilePrint())
        {
            _Printed = true;
            _PrintTime = DateTime.Now;
        }
    }

    private void btnPre_Click(object sender, EventArgs e)
    {
        Print.mnPageUpDown(-1);
        // PrintPreviewControl.StartPage counts from zero, hence the minus one after Print has
        // moved its current page.
        printPreviewControl1.StartPage = Print.CurPage - 1;
        RefreshBtnByPageNum();
        statusMsg(Print.Status);
    }

    private void btnNext_Click(object sender, EventArgs e)
    {
        Print.mnPageUpDown(1);
        printPreviewControl1.StartPage = Print.CurPage - 1;
        RefreshBtnByPageNum();
        statusMsg(Print.Status);
    }

    private void Zoom25_Click(object sender, EventArgs e)
    {
        // A zoom of 1.0 is actual size, so this shows the page at a quarter scale.
        printPreviewControl1.Zoom = 0.25;
    }

    private void Zoom50_Click(object sender, EventArgs e)
    {
        printPreviewControl1.Zoom = 0.5;
    }

    private void Zoom100_Click(object sender, EventArgs e)
    {
        printPreviewControl1.Zoom = 1.0;
    }
    private void Zoom200_Click(object sender, EventArgs e)
    {
        printPreviewControl1.Zoom = 2.0;
    }
    private void Zoom400_Click(object sender, EventArgs e)
    {
        printPreviewControl1.Zoom = 4.0;
    }

    private void Zoom800_Click(object sender, EventArgs e)
    {
        printPreviewControl1.Zoom = 8.0;
    }

    private void ZoomWidthFit_Click(object sender, EventArgs e)
    {
        // PaperSize is in hundredths of an inch and the control width in pixels, and the * 1.0
        // forces floating-point division; a 619-pixel control with an 827-wide A4 page gives 619 /
        // 827 ≈ 0.75.
        printPreviewControl1.Zoom = printPreviewControl1.Width / (ESPrinterMain.Printer.PrinterSettings.DefaultPageSettings.PaperSize.Width * 1.0);
    }

    private void ZoomHeightFit_Click(object sender, EventArgs e)
    {
        // Same calculation on heights: 258 pixels over a 1169-high A4 page gives about 0.22.
        printPreviewControl1.Zoom = printPreviewControl1.Height / (ESPrinterMain.Printer.PrinterSettings.DefaultPageSettings.PaperSize.Height * 1.0);
    }

    private void ZoomFit_Click(object sender, EventArgs e)
    {
        double tbZoom1 = printPreviewControl1.Width / (ESPrinterMain.Printer.PrinterSettings.DefaultPageSettings.PaperSize.Width * 1.0);
        double tbZoom2 = printPreviewControl1.Height / (ESPrinterMain.Printer.PrinterSettings.DefaultPageSettings.PaperSize.Height * 1.0);
        // Taking the smaller ratio makes the whole page fit; with the two figures above, 0.22 is
        // chosen.
        printPreviewControl1.Zoom = tbZoom1 > tbZoom2 ? tbZoom2 : tbZoom1;
    }

    //更改打印参数列名或打印机
    private void btnConfig_Click(object sender, EventArgs e)
    {
        ConfigPrint();
    }


    /// <summary>
    /// Shows the configuration dialog for the current sheets, turns the edited PropXml back into an
    /// rt entry in print.xml, then re-applies that file and rebuilds the preview.
    /// </summary>
    private void ConfigPrint()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(_TpXml);
        XmlNode node;
        var frm = new ESPrinter3.frmRun_PrintConfig();
        string sheets = "";

        // When the stored Options ends in "1", only the first sh element is offered; otherwise
        // every child of bk is listed.
        if (Options.EndsWith("1"))
        {
            node = doc.DocumentElement.SelectSingleNode("WebContent/bk/sh");
            if (node != null) sheets = ((XmlElement)node).GetAttribute("i") + "," + ((XmlElement)node).GetAttribute("n");
        }
        else
        {
            XmlNodeList nodes = doc.DocumentElement.SelectSingleNode("WebContent/bk").ChildNodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                node = nodes.Item(i);
                // Each sheet adds an "i,n" pair to the comma-separated list handed to the dialog.
                Pubfunc.f_appItemToList(((XmlElement)node).GetAttribute("i") + "," + ((XmlElement)node).GetAttribute("n"), ref sheets, ",");
            }
        }



        string prop = _PropXml;
        // Cancel leaves PropXml and print.xml unchanged.
        if (frm.ShowAndReturn(ref prop, ref sheets) == System.Windows.Forms.DialogResult.Cancel) return;

        _PropXml = prop;

        doc.LoadXml(_PropXml);
        XmlNode rtMemoRoot = doc.DocumentElement.SelectSingleNode("RT");
        string rt = ((XmlElement)rtMemoRoot).GetAttribute("RtId");

        // Builds an rt element in the layout mnPrinterSetup reads back: id and printer attributes,
        // one sh per sheet with a no attribute, and p children carrying name and value.
        XmlElement rtNode = doc.CreateElement("rt");
        rtNode.SetAttribute("id", rt);
        if (!string.IsNullOrEmpty(((XmlElement)rtMemoRoot).GetAttribute("Printer")))
            rtNode.SetAttribute("printer", ((XmlElement)rtMemoRoot).GetAttribute("Printer"));
        for (int j = 0; j < rtMemoRoot.ChildNodes.Count; j++)
        {
            node = rtMemoRoot.ChildNodes[j];
            // Every child of RT must carry a numeric sh attribute, or int.Parse throws.
            int shj = int.Parse(((XmlElement)node).GetAttribute("sh"));
            XmlElement shNode = doc.CreateElement("sh");
            shNode.SetAttribute("no", shj.ToString());
            // The papersize entry is written only together with a paper name, and is appended only
            // when it has a value, unlike the other entries, which are appended even without one.
            if (node.SelectSingleNode("Prop[@PropName='PaperName']") != null)
            {
                XmlElement pNode = doc.CreateElement("p");
                pNode.SetAttribute("name", "paper");
                if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='PaperName']").Attributes.GetNamedItem("PropValue1") != null)
                {
                    pNode.SetAttribute("value", rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='PaperName']").Attributes.GetNamedItem("PropValue1").Value);
                }
                shNode.AppendChild(pNode);
                pNode = doc.CreateElement("p");
                pNode.SetAttribute("name", "papersize");
                if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='PaperSize']")?.Attributes.GetNamedItem("PropValue1") != null)
                {
                    pNode.SetAttribute("value", rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='PaperSize']").Attributes.GetNamedItem("PropValue1").Value);
                    shNode.AppendChild(pNode);
                }
            }
            if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='Margin']") != null)
            {
                XmlElement pNode = doc.CreateElement("p");
                pNode.SetAttribute("name", "margin");
                if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='Margin']").Attributes.GetNamedItem("PropValue1") != null)
                {
                    pNode.SetAttribute("value", rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='Margin']").Attributes.GetNamedItem("PropValue1").Value);
                }
                shNode.AppendChild(pNode);
            }
            if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='Orientation']") != null)
            {
                XmlElement pNode = doc.CreateElement("p");
                pNode.SetAttribute("name", "orientation");
                if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='Orientation']").Attributes.GetNamedItem("PropValue1") != null)
                {
                    pNode.SetAttribute("value", rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='Orientation']").Attributes.GetNamedItem("PropValue1").Value);
                }
                shNode.AppendChild(pNode);
            }
            if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='IgnoreColor']") != null)
            {
                XmlElement pNode = doc.CreateElement("p");
                pNode.SetAttribute("name", "ignorecolor");
                if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='IgnoreColor']").Attributes.GetNamedItem("PropValue1") != null)
                {
                    pNode.SetAttribute("value", rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='IgnoreColor']").Attributes.GetNamedItem("PropValue1").Value);
                }
                shNode.AppendChild(pNode);
            }
            if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='PaperWidth']") != null)
            {
                XmlElement pNode = doc.CreateElement("p");
                pNode.SetAttribute("name", "paperwidth");
                if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='PaperWidth']").Attributes.GetNamedItem("PropValue1") != null)
                {
                    pNode.SetAttribute("value", rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='PaperWidth']").Attributes.GetNamedItem("PropValue1").Value);
                }
                shNode.AppendChild(pNode);
            }
            if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='PaperHeight']") != null)
            {
                XmlElement pNode = doc.CreateElement("op");
                pNode.SetAttribute("name", "paperheight");
                if (rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='PaperHeight']").Attributes.GetNamedItem("PropValue1") != null)
                {
                    pNode.SetAttribute("value", rtMemoRoot.ChildNodes[j].SelectSingleNode("Prop[@PropName='PaperHeight']").Attributes.GetNamedItem("PropValue1").Value);
                }
                shNode.AppendChild(pNode);
            }
            rtNode.AppendChild(shNode);
        }

        // A new print.xml is created with an rts root holding just this rt entry.
        if (!File.Exists(RootPath + @"\print.xml"))
        {
            XmlDocument printDoc = new XmlDocument();
            node = printDoc.AppendChild(printDoc.CreateElement("rts"));
            node.AppendChild(printDoc.ImportNode(rtNode, true));
            printDoc.Save(RootPath + @"\print.xml");
        }
        else
        {
            XmlDocument printDoc = new XmlDocument();
            printDoc.Load(RootPath + @"\print.xml");
            // An existing entry for the same RtId is removed first, so each RtId appears at most
            // once after saving.
            node = printDoc.DocumentElement.SelectSingleNode("rt[@id='" + rt + "']");
            if (node != null)
            {
                printDoc.DocumentElement.RemoveChild(node);
            }
            printDoc.DocumentElement.AppendChild(printDoc.ImportNode(rtNode, true));
            printDoc.Save(RootPath + @"\print.xml");
        }

        // Re-reads the file just saved into PropXml, then rebuilds with true so the attached
        // preview is refreshed rather than reattached.
        mnPrinterSetup();
        ClosePrinter(true);
    }
    /// <summary>
    /// 取消打印预览退出
    /// </summary>
    private void btnExit_Click(object sender, EventArgs e)
    {
        OnExit(sender, e);
    }

    /// <summary>
    /// With both texts empty nothing happens; in print-now mode both texts go to the splash label,
    /// otherwise each status slot is updated only with a non-empty text.
    /// </summary>
    private void statusMsg(string statusStripMsg = "", string Msg2 = "")
    {
        if (string.IsNullOrEmpty(statusStripMsg) && string.IsNullOrEmpty(Msg2)) return;
        if (_PrintNow)
        {
            this.lblMsg2.Text = Msg2 + " " + statusStripMsg;
        }
        else
        {
            if (!string.IsNullOrEmpty(statusStripMsg))
                this.ssrLabel1.Text = statusStripMsg;
            if (!string.IsNullOrEmpty(Msg2))
                this.ssrLabel2.Text = Msg2;
        }
        // Forces an immediate repaint so messages appear while long work is still running on the
        // UI thread.
        this.Refresh();
    }

    public void GetInterfaceSafetyOptions(int riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
    {
        // Safe for the host page's script (INTERFACESAFE_FOR_UNTRUSTED_CALLER) only, not for untrusted data.
        pdwEnabledOptions = 1;
        // The same options are reported whatever interface is asked about.
        pdwSupportedOptions = 1;
    }

    /// <summary>
    /// Requests to change the options are ignored.
    /// </summary>
    public void SetInterfaceSafetyOptions(int riid, int dwOptionSetMask, int dwEnabledOptions)
    {
    }

    private void btnDumpDB_Click(object sender, EventArgs e)
    {
        // The dump always goes to PrinterBook.db under RootPath.
        string path = RootPath + "\\PrinterBook.db";
        if (SqliteCopyData(LocalDB.Database, path))
            MessageBox.Show(path + " 已导出");
    }
    /// <summary>
    /// ofd only string file pathname. accept specail only .db
    /// </summary>
    private bool SqliteCopyData(CLDBCommon.IDBAccessor d1, string pathname)
    {
        // Any earlier dump is deleted so the new file starts empty before the accessor opens it.
        if (File.Exists(pathname)) File.Delete(pathname);

        CLDBCommon.cDBAccessorCreator c = new CLDBCommon.cDBAccessorCreator();
        var ds2 = c.CreateAccessor_Local("dump", pathname);

        return SqliteCopyData(d1, ds2);
    }

    /// <summary>
    /// Exectuion DB Information.
    /// </summary>
    private bool SqliteCopyData(CLDBCommon.IDBAccessor d1, CLDBCommon.IDBAccessor d2)
    {
        //When creating database, the table and view can be inspected getting by using sqlite_master table.

        string strsql;
        string strtableName;
        bool transStart = false;

        try
        {
            strsql = "select type,name,sql from sqlite_master";
            strsql += " where (type='table' or type='view') and name<>'sqlite_sequence'";
            CLDBCommon.cESParams rec;
            using (var dt1 = d1.ExecQuery(strsql))
            {
                // An empty source returns true without opening a transaction.
                if (dt1.eof) return true;

                // All tables are copied inside one transaction on the target, committed at the end
                // or rolled back on any error.
                transStart = d2.BeginTrans();
                while (!dt1.eof)
                {
                    rec = new CLDBCommon.cESParams();

                    // CreateTable.
                    strtableName = dt1.get_fieldsText("name");
                    strsql = dt1.get_fieldsText("sql", "");
                    //Duplicated column name: 'tableVer'
                    if (strtableName.ToUpper() == "ES_TMP" && strsql.IndexOf("tableVer") == -1)
                    {
                        // For ES_TMP without a tableVer column, the closing parenthesis is cut off
                        // and the column appended: "CREATE TABLE ES_TMP(a,b)" becomes "CREATE
                        // TABLE ES_TMP(a,b,[tableVer] numeric null)".
                        strsql = strsql.Substring(0, strsql.Length - 1);
                        strsql += ",[tableVer] numeric null)";
                    }
                    d2.ExecSql(ref strsql);

                    //Insert Data.
                    if (strtableName.ToUpper() == "ES_TMP" && strsql.IndexOf("tableVer") == -1)
                        strsql = " SELECT *,ver as tabVer from \"" + strtableName.Replace("\"", "\"\"") + "\""; // Common setting.
                    else
                        strsql = " SELECT * from \"" + strtableName.Replace("\"", "\"\"") + "\""; // Common setting.
                    // The table name is quoted with inner double quotes doubled, so names with
                    // spaces or quotes still form a valid query.
                    using (var dt2 = d1.ExecQuery(strsql))
                    {
                        if (!(dt2 == null || dt2.eof))
                        {
                            int fieldsCount = dt2.fieldCount;
                            while (!dt2.eof)
                            {
                                for (int j = 0; j < fieldsCount; j++)
                                {
                                    if (dt2.get_fields(j) == null)
                                    {
                                        // Null fields keep their name and type so the target
                                        // column still lines up.
                                        rec.SetNull(j, dt2.get_fieldName(j), dt2.get_fieldType(j));
                                    }
                                    else
                                    {
                                        // Text, integer, double and date values are copied with
                                        // their own setters; any other type is stored as null.
                                        if (dt2.get_fieldType(j) == CLDBCommon.ESDataTypes.ESText)
                                            rec.SetText(j, dt2.get_fieldName(j), dt2.get_fieldsText(j));
                                        else if (dt2.get_fieldType(j) == CLDBCommon.ESDataTypes.ESLong)
                                            rec.SetInt(j, dt2.get_fieldName(j), dt2.get_fieldsInt(j));
                                        else if (dt2.get_fieldType(j) == CLDBCommon.ESDataTypes.ESDouble)
                                            rec.SetDouble(j, dt2.get_fieldName(j), dt2.get_fieldsDouble(j));
                                        else if (dt2.get_fieldType(j) == CLDBCommon.ESDataTypes.ESDate)
                                            rec.SetDate(j, dt2.get_fieldName(j), dt2.get_fieldsDate(j));
                                        else
                                            rec.SetNull(j, dt2.get_fieldName(j), dt2.get_fieldType(j));
                                    }
                                }
                                dt2.MoveNext();
                            }
                            //Insert data each table
                            d2.InsertTable(strtableName, rec);
                        }
                    }

                    dt1.MoveNext();
                }
            }

            if (transStart)
            {
                d2.CommitTrans();
            }
            return true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
            if (transStart)
            {
                d2.RollbackTrans();
            }
            return false;
        }
    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel ssrLabel1;
    private System.Windows.Forms.PictureBox picSplash;
    private System.Windows.Forms.Label lblMsg;
    private System.Windows.Forms.Label lblMsg2;
    private System.Windows.Forms.PictureBox picImage1;
    private System.Windows.Forms.ToolStripStatusLabel ssrLabel2;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton btnPrint;
    private System.Windows.Forms.BindingSource bindingSource1;
    private System.Windows.Forms.ToolStripButton btnPre;
    private System.Windows.Forms.ToolStripButton btnNext;
    private System.Windows.Forms.ToolStripDropDownButton btnZoom;
    private System.Windows.Forms.ToolStripButton btnConfig;
    private System.Windows.Forms.ToolStripButton btnDumpDB;
    private System.Windows.Forms.ToolStripButton btnExit;
    private System.Windows.Forms.PrintPreviewControl printPreviewControl1;
    private System.Windows.Forms.ToolStripMenuItem Zoom25;
    private System.Windows.Forms.ToolStripMenuItem Zoom50;
    private System.Windows.Forms.ToolStripMenuItem Zoom100;
    private System.Windows.Forms.ToolStripMenuItem Zoom200;
    private System.Windows.Forms.ToolStripMenuItem Zoom400;
    private System.Windows.Forms.ToolStripMenuItem Zoom800;
    private System.Windows.Forms.ToolStripMenuItem ZoomWidthFit;
    private System.Windows.Forms.ToolStripMenuItem ZoomHeightFit;
    private System.Windows.Forms.ToolStripMenuItem ZoomFit;

    /// <summary>
    /// Releases the designer's component container along with the control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Places the toolbar in a panel docked at the top with the preview filling the rest, sets the
    /// splash picture and wait labels over the centre for print-now mode, and wires every toolbar
    /// and zoom item to the click handlers above.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctlPrinter));
        this.statusStrip1 = new System.Windows.Forms.StatusStrip();
        this.ssrLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
        this.ssrLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
        this.picSplash = new System.Windows.Forms.PictureBox();
        this.lblMsg = new System.Windows.Forms.Label();
        this.lblMsg2 = new System.Windows.Forms.Label();
        this.picImage1 = new System.Windows.Forms.PictureBox();
        this.panel1 = new System.Windows.Forms.Panel();
        this.toolStrip1 = new System.Windows.Forms.ToolStrip();
        this.btnPrint = new System.Windows.Forms.ToolStripButton();
        this.btnPre = new System.Windows.Forms.ToolStripButton();
        this.btnNext = new System.Windows.Forms.ToolStripButton();
        this.btnZoom = new System.Windows.Forms.ToolStripDropDownButton();
        this.Zoom25 = new System.Windows.Forms.ToolStripMenuItem();
        this.Zoom50 = new System.Windows.Forms.ToolStripMenuItem();
        this.Zoom100 = new System.Windows.Forms.ToolStripMenuItem();
        this.Zoom200 = new System.Windows.Forms.ToolStripMenuItem();
        this.Zoom400 = new System.Windows.Forms.ToolStripMenuItem();
        this.Zoom800 = new System.Windows.Forms.ToolStripMenuItem();
        this.ZoomWidthFit = new System.Windows.Forms.ToolStripMenuItem();
        this.ZoomHeightFit = new System.Windows.Forms.ToolStripMenuItem();
        this.ZoomFit = new System.Windows.Forms.ToolStripMenuItem();
        this.btnConfig = new System.Windows.Forms.ToolStripButton();
        this.btnDumpDB = new System.Windows.Forms.ToolStripButton();
        this.btnExit = new System.Windows.Forms.ToolStripButton();
        this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
        this.printPreviewControl1 = new System.Windows.Forms.PrintPreviewControl();
        this.statusStrip1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.picSplash)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.picImage1)).BeginInit();
        this.panel1.SuspendLayout();
        this.toolStrip1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
        this.SuspendLayout();
        // 
        // statusStrip1
        // 
        this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ssrLabel1,
            this.ssrLabel2});
        this.statusStrip1.Location = new System.Drawing.Point(0, 306);
        this.statusStrip1.Name = "StatusBar1";
        this.statusStrip1.Size = new System.Drawing.Size(619, 22);
        this.statusStrip1.TabIndex = 12;
        this.statusStrip1.Text = "statusStrip1";
        // 
        // ssrLabel1
        // 
        this.ssrLabel1.AutoSize = false;
        this.ssrLabel1.Name = "ssrLabel1";
        this.ssrLabel1.Size = new System.Drawing.Size(200, 17);
        // 
        // ssrLabel2
        // 
        this.ssrLabel2.Name = "ssrLabel2";
        this.ssrLabel2.Size = new System.Drawing.Size(0, 17);
        // 
        // picSplash
        // 
        this.picSplash.Location = new System.Drawing.Point(109, 112);
        this.picSplash.Name = "picSplash";
        this.picSplash.Size = new System.Drawing.Size(402, 64);
        this.picSplash.TabIndex = 13;
        this.picSplash.TabStop = false;
        // 
        // lblMsg
        // 
        this.lblMsg.AutoSize = true;
        this.lblMsg.Location = new System.Drawing.Point(199, 136);
        this.lblMsg.Name = "lblMsg";
        this.lblMsg.Size = new System.Drawing.Size(65, 12);
        this.lblMsg.TabIndex = 14;
        this.lblMsg.Text = "请稍后....";
        // 
        // lblMsg2
        // 
        this.lblMsg2.AutoSize = true;
        this.lblMsg2.Location = new System.Drawing.Point(221, 157);
        this.lblMsg2.Name = "lblMsg2";
        this.lblMsg2.Size = new System.Drawing.Size(65, 12);
        this.lblMsg2.TabIndex = 15;
        this.lblMsg2.Text = "请稍后....";
        // 
        // picImage1
        // 
        this.picImage1.Location = new System.Drawing.Point(120, 119);
        this.picImage1.Name = "picImage1";
        this.picImage1.Size = new System.Drawing.Size(50, 50);
        this.picImage1.TabIndex = 16;
        this.picImage1.TabStop = false;
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.toolStrip1);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(619, 48);
        this.panel1.TabIndex = 17;
        // 
        // toolStrip1
        // 
        this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPrint,
            this.btnPre,
            this.btnNext,
            this.btnZoom,
            this.btnConfig,
            this.btnDumpDB,
            this.btnExit});
        this.toolStrip1.Location = new System.Drawing.Point(0, 0);
        this.toolStrip1.Name = "toolStrip1";
        this.toolStrip1.Size = new System.Drawing.Size(619, 48);
        this.toolStrip1.TabIndex = 0;
        this.toolStrip1.Text = "toolStrip1";
        // 
        // btnPrint
        // 
        this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
        this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnPrint.Name = "btnPrint";
        this.btnPrint.Size = new System.Drawing.Size(36, 45);
        this.btnPrint.Text = "打印";
        this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
        // 
        // btnPre
        // 
        this.btnPre.Image = ((System.Drawing.Image)(resources.GetObject("btnPre.Image")));
        this.btnPre.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnPre.Name = "btnPre";
        this.btnPre.Size = new System.Drawing.Size(48, 57);
        this.btnPre.Text = "上一页";
        this.btnPre.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        this.btnPre.Click += new System.EventHandler(this.btnPre_Click);
        // 
        // btnNext
        // 
        this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
        this.btnNext.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnNext.Name = "btnNext";
        this.btnNext.Size = new System.Drawing.Size(48, 57);
        this.btnNext.Text = "下一页";
        this.btnNext.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
        // 
        // btnZoom
        // 
        this.btnZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Zoom25,
            this.Zoom50,
            this.Zoom100,
            this.Zoom200,
            this.Zoom400,
            this.Zoom800,
            this.ZoomWidthFit,
            this.ZoomHeightFit,
            this.ZoomFit});
        this.btnZoom.Image = ((System.Drawing.Image)(resources.GetObject("btnZoom.Image")));
        this.btnZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnZoom.Name = "btnZoom";
        this.btnZoom.Size = new System.Drawing.Size(45, 57);
        this.btnZoom.Text = "缩放";
        this.btnZoom.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        // 
        // Zoom25
        // 
        this.Zoom25.Name = "Zoom25";
        this.Zoom25.Size = new System.Drawing.Size(148, 22);
        this.Zoom25.Text = "25%";
        this.Zoom25.Click += new System.EventHandler(this.Zoom25_Click);
        // 
        // Zoom50
        // 
        this.Zoom50.Name = "Zoom50";
        this.Zoom50.Size = new System.Drawing.Size(148, 22);
        this.Zoom50.Text = "50%";
        this.Zoom50.Click += new System.EventHandler(this.Zoom50_Click);
        // 
        // Zoom100
        // 
        this.Zoom100.Name = "Zoom100";
        this.Zoom100.Size = new System.Drawing.Size(148, 22);
        this.Zoom100.Text = "100%";
        this.Zoom100.Click += new System.EventHandler(this.Zoom100_Click);
        // 
        // Zoom200
        // 
        this.Zoom200.Name = "Zoom200";
        this.Zoom200.Size = new System.Drawing.Size(148, 22);
        this.Zoom200.Text = "200%";
        this.Zoom200.Click += new System.EventHandler(this.Zoom200_Click);
        // 
        // Zoom400
        // 
        this.Zoom400.Name = "Zoom400";
        this.Zoom400.Size = new System.Drawing.Size(148, 22);
        this.Zoom400.Text = "400%";
        this.Zoom400.Click += new System.EventHandler(this.Zoom400_Click);
        // 
        // Zoom800
        // 
        this.Zoom800.Name = "Zoom800";
        this.Zoom800.Size = new System.Drawing.Size(148, 22);
        this.Zoom800.Text = "800%";
        this.Zoom800.Click += new System.EventHandler(this.Zoom800_Click);
        // 
        // ZoomWidthFit
        // 
        this.ZoomWidthFit.Name = "ZoomWidthFit";
        this.ZoomWidthFit.Size = new System.Drawing.Size(148, 22);
        this.ZoomWidthFit.Tag = "22702";
        this.ZoomWidthFit.Text = "适应页宽度";
        this.ZoomWidthFit.Click += new System.EventHandler(this.ZoomWidthFit_Click);
        // 
        // ZoomHeightFit
        // 
        this.ZoomHeightFit.Name = "ZoomHeightFit";
        this.ZoomHeightFit.Size = new System.Drawing.Size(148, 22);
        this.ZoomHeightFit.Tag = "22703";
        this.ZoomHeightFit.Text = "适应页高度";
        this.ZoomHeightFit.Click += new System.EventHandler(this.ZoomHeightFit_Click);
        // 
        // ZoomFit
        // 
        this.ZoomFit.Name = "ZoomFit";
        this.ZoomFit.Size = new System.Drawing.Size(148, 22);
        this.ZoomFit.Tag = "22704";
        this.ZoomFit.Text = "适应整页尺寸";
        this.ZoomFit.Click += new System.EventHandler(this.ZoomFit_Click);
        // 
        // btnConfig
        // 
        this.btnConfig.Image = ((System.Drawing.Image)(resources.GetObject("btnConfig.Image")));
        this.btnConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnConfig.Name = "btnConfig";
        this.btnConfig.Size = new System.Drawing.Size(36, 57);
        this.btnConfig.Text = "设置";
        this.btnConfig.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
        // 
        // btnDumpDB
        // 
        this.btnDumpDB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.btnDumpDB.Image = ((System.Drawing.Image)(resources.GetObject("btnDumpDB.Image")));
        this.btnDumpDB.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnDumpDB.Name = "btnDumpDB";
        this.btnDumpDB.Size = new System.Drawing.Size(64, 57);
        this.btnDumpDB.Text = "DumpDB";
        this.btnDumpDB.Click += new System.EventHandler(this.btnDumpDB_Click);
        // 
        // btnExit
        // 
        this.btnExit.Image = ((System.Drawing.Image)(resources.GetObject("btnExit.Image")));
        this.btnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnExit.Name = "btnExit";
        this.btnExit.Size = new System.Drawing.Size(36, 57);
        this.btnExit.Text = "关闭";
        this.btnExit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
        // 
        // printPreviewControl1
        // 
        this.printPreviewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.printPreviewControl1.Location = new System.Drawing.Point(0, 48);
        this.printPreviewControl1.Name = "Preview";
        this.printPreviewControl1.Size = new System.Drawing.Size(619, 258);
        this.printPreviewControl1.TabIndex = 18;
        // 
        // ctlPrinter
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.printPreviewControl1);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.picImage1);
        this.Controls.Add(this.lblMsg2);
        this.Controls.Add(this.lblMsg);
        this.Controls.Add(this.picSplash);
        this.Controls.Add(this.statusStrip1);
        this.Name = "ctlPrinter";
        this.Size = new System.Drawing.Size(619, 328);
        this.statusStrip1.ResumeLayout(false);
        this.statusStrip1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.picSplash)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.picImage1)).EndInit();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
