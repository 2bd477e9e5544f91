/*
 * Translates spreadsheet-style print settings (line styles, border weights, alignment strings,
 * header and footer expressions, paper sizes, packed colors) into System.Drawing printing values.
 * ESPrinterMain keeps per-sheet settings in ghSheets, keyed by sheet number, with inner keys taken
 * from gaPropName. SetPrinter reads those settings inside a QueryPageSettings handler to set
 * orientation, color, zero margins and paper. Paper is found by matching the stored PaperSize
 * number against RawKind in the shared Printer's paper list. Print.GetPaperInfo fills name and
 * RawKind lookup tables from that same printer, and ghSheets must already hold a sheet's entry
 * before SetPrinter or GetPageSize is called for it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using CLDBCommon;

public static class ESPrinterMain
{
    #region +++++++++++ 枚举映射 +++++++++++
    const StringAlignment cstAlignNear = StringAlignment.Near;
    const StringAlignment cstAlignCenter = StringAlignment.Center;
    /// <summary>
    /// Points per centimeter, rounded from about 28.3465, so 2 cm gives 56.7 points.
    /// </summary>
    const double cstCmToPoint = 28.35;
    const double cstInchToPoint = 72;
    public const int cstFontSize = 10;
    public const string cstLineColor = "black";
    public const string cstFontColor = "black";
    public const int cstPatternNone = 0;
    public const int cstFontWeight = 7;
    public const int cstAutoWrap = 0;
    #endregion
    #region +++++++++++ 属性名称 +++++++++++
    /// <summary>
    /// Lookups index this array with (int)GPropertyName values, so its order must match that enum;
    /// reordering makes every lookup read a different key.
    /// </summary>
    public static string[] gaPropName = { "PageHeader", 
        "PageFooter", "Margin", "Orientation", "Zoom", 
        "WebPageHeader", "WebPageFooter", "IgnoreColor", "IgnoreLine", "PrintArea", 
        "MarginL", "MarginT", "MarginR", "MarginB", 
        "PaperSize", "PaperWidth", "PaperHeight", "PaperSizeUnit",
        "Overprint", "PrintFlds", "NotPrint_rngType", "FldsNotPrint",
        "ComputerName","PaperName","FooterFixed",
        "RptFooterFixed",
        "RefreshHeight", 
        "FitToPagesWide", "FitToPagesTall"
    };
    #endregion
    #region +++++++++++ 打印机配置信息 +++++++++++
    /// <summary>
    /// Outer key is the sheet number; the inner dictionary maps a gaPropName entry to that
    /// setting's value as text.
    /// </summary>
    public static Dictionary<int, Dictionary<string, string>> ghSheets
        = new Dictionary<int, Dictionary<string, string>>();
    //字体名称
    public static string FontName = "宋体";
    #endregion
    #region +++++++++++ 打印机属性和方法 +++++++++++
    /// <summary>
    /// Shared printer whose PrinterSettings supply the paper list for SetPaperSize, GetPageSize and
    /// GetPaperInfo.
    /// </summary>
    public static PrintDocument Printer = new PrintDocument();
    //线形映射
    public static void LineStyleMapping(string lineStyle, ref int style, ref string compoundarray)
    {
        int styleNo;
        // Text that is not an integer gives no dash pattern.
        if (!int.TryParse(lineStyle, out styleNo))
        {
            style = cstPatternNone;//整数外的类型处理为无边线
            return;

        }
        // Casting any integer succeeds, so numbers outside the enum reach the default branch and
        // get a solid pattern.
        XlLineStyle xlLineStyle = (XlLineStyle)styleNo;
        switch (xlLineStyle)
        {
            case XlLineStyle.xlContinuous:
                style = cstPatternNone;
                break;
            case XlLineStyle.xlDash:
                style = 1;
                break;
            case XlLineStyle.xlDot:
                style = 2;
                break;
            case XlLineStyle.xlDashDot:
                style = 3;
                break;
            case XlLineStyle.xlDashDotDot:
                style = 4;
                break;
            // A double line keeps the solid pattern and only writes compoundarray, which lists
            // four positions between 0 and 1; every other case leaves compoundarray as the caller
            // passed it.
            case XlLineStyle.xlDouble:
                style = cstPatternNone;
                compoundarray = "0 0.3 0.7 1";
                break;
            case XlLineStyle.xlSlantDashDot:
                style = 3;
                break;
            // No line maps to 5, kept apart from the dash codes 1 to 4.
            case XlLineStyle.xlLineStyleNone:
                style = 5;
                break;
            default:
                style = cstPatternNone;
                break;
        }
    }
    /// <summary>
    /// Any weight other than thin, medium or thick falls back to 1, the same as thin.
    /// </summary>
    public static double Trans_BorderWeight(XlBorderWeight weight)
    {
        switch (weight)
        {
            case XlBorderWeight.xlThin:
                return 1;
            case XlBorderWeight.xlMedium:
                return 2;
            case XlBorderWeight.xlThick:
                return 3;
            default:
                return 1;
        }
    }
    //个体边线合成
    public static string BorderIDTrans(string borderId)
    {
        // A null borderId fails here at Trim, before the empty check.
        borderId = borderId.Trim();
        if (string.IsNullOrEmpty(borderId))
            return "";
        string[] borderIds = borderId.Split(' ');
        if (borderIds.Length < 4)
            return "";
        // Reorders four space-separated parts as third, first, fourth, second, so "a b c d"
        // becomes "c a d b"; parts after the fourth are dropped.
        return borderIds[2] + " " + borderIds[0] + " " + borderIds[3] + " " + borderIds[1];
    }
    public static void AlignmentMapping(string alignmentstr, ref StringAlignment alignment, ref StringAlignment lineAlignment, ref int orientation)
    {
        // A blank string resets only the two alignments and leaves orientation as passed in.
        if (string.IsNullOrEmpty(alignmentstr.Trim()))
        {
            alignment = cstAlignNear;
            lineAlignment = cstAlignCenter;
            return;
        }
        // The string must contain at least one comma, because alignments[1] is read below without
        // a length check.
        string[] alignments = alignmentstr.Split(',');
        switch (alignments[0])
        {
            case "left":
                alignment = cstAlignNear;
                break;
            case "center":
                alignment = cstAlignCenter;
                break;
            case "right":
                alignment = StringAlignment.Far;
                break;
            default:
                alignment = cstAlignNear;
                break;
        }
        switch (alignments[1])
        {
            case "top":
                lineAlignment = cstAlignNear;
                break;
            case "center":
                lineAlignment = cstAlignCenter;
                break;
            case "bottom":
                lineAlignment = StringAlignment.Far;
                break;
            default:
                lineAlignment = cstAlignCenter;
                break;
        }
        // Orientation comes only from a fourth integer part, and the third part is not read:
        // "right,bottom,x,90" gives Far, Far and 90.
        if (alignments.Length >= 4)
        {
            int checkNumber;
            if (int.TryParse(alignments[3], out checkNumber))
                orientation = checkNumber;
        }
    }
    //表达式转为打印机识别内容
    public static string ExpTrans(int exp_type, string exp)
    {
        // Types 1 to 5 build bracketed placeholder names from the Print constants; types 2 and 4
        // also wrap them in text looked up through ResourceExternal.Name. Type 3 yields
        // "[PageNumber] / [TotalPage]", and type 0 or any unknown type returns exp unchanged.
        switch (exp_type)
        {
            case 0:
                return exp;
            case 1:
                return "[" + Print.cst_prt_PageNumber + "]";
            case 2:
                return ResourceExternal.Name("exp_””") + " [" + Print.cst_prt_PageNumber + "] " + ResourceExternal.Name("exp_““");
            case 3:
                return "[" + Print.cst_prt_PageNumber + "] / [" + Print.cst_prt_TotalPage + "]";
            case 4:
                return ResourceExternal.Name("exp_”第") + " [" + Print.cst_prt_PageNumber + "] " + ResourceExternal.Name("exp_页 共") + " [" + Print.cst_prt_TotalPage + "] " + ResourceExternal.Name("exp_页”");
            case 5:
                return "[" + Print.cst_prt_PrintTime + "]";
            default:
                return exp;
        }
    }
    //零业务默认打印机属性设置
    public static void SetPrinter(int sh, QueryPageSettingsEventArgs e)
    {
        Dictionary<string, string> theSheetData = ghSheets[sh];
        //横纵向设置        
        e.PageSettings.Landscape = theSheetData[gaPropName[(int)GPropertyName.Orientation]] != "1";
        //黑白设置
        string ignoreColor = "1";
        if (theSheetData.ContainsKey(gaPropName[(int)GPropertyName.IgnoreColor]))
            ignoreColor = theSheetData[gaPropName[(int)GPropertyName.IgnoreColor]];
        if (ignoreColor == "1")
            e.PageSettings.Color = false;
        else
            e.PageSettings.Color = true;
        //页边距设置
        e.PageSettings.Margins.Left = 0;
        e.PageSettings.Margins.Top = 0;
        e.PageSettings.Margins.Right = 0;
        e.PageSettings.Margins.Bottom = 0;
        //纸张大小
        SetPaperSize(sh, e);        
    }
    //纸张大小设置
    static void SetPaperSize(int sheetId, QueryPageSettingsEventArgs e)
    {
        Dictionary<string, string> theSheetData = ghSheets[sheetId];
        // int.Parse throws if the PaperSize value is missing or not an integer.
        int paperNo = int.Parse(theSheetData[gaPropName[(int)GPropertyName.PaperSize]]);
        //遍历打印机的默认纸张大小
        PrinterSettings.PaperSizeCollection paperSizeColl = Printer.PrinterSettings.PaperSizes;
        int count = paperSizeColl.Count;
        // The first paper whose RawKind matches wins; with no match, the event's page settings
        // keep the paper they already had.
        for (int i = 0; i < count; i++)
        {
            if (paperSizeColl[i].RawKind == paperNo)
            {
                e.PageSettings.PaperSize = paperSizeColl[i];   
                return;
            }
        }
    }
    public static PaperSize GetPageSize(int sheetId)
    {
        Dictionary<string, string> theSheetData = ghSheets[sheetId];
        int paperNo = int.Parse(theSheetData[gaPropName[(int)GPropertyName.PaperSize]]);
        //遍历打印机的默认纸张大小
        PrinterSettings.PaperSizeCollection paperSizeColl = Printer.PrinterSettings.PaperSizes;
        int count = paperSizeColl.Count;
        for (int i = 0; i < count; i++)
        {
            if (paperSizeColl[i].RawKind == paperNo)
            {
                return paperSizeColl[i];                
            }
        }
        // With no matching RawKind, the printer's default paper size is returned instead.
        return Printer.DefaultPageSettings.PaperSize;
    }
    #endregion
    #region +++++++++++ 公共转换 +++++++++++
    public static double InchesToPoint(double v)
    {
        return v * cstInchToPoint;
    }
    //释义：1厘米等于10毫米，1厘米等于0.3937英寸，1厘米约等于28.3464567磅。
    static double CmToPoint(double cmToPoint)
    {
        return cmToPoint * cstCmToPoint;
    }
    static double Um100ToPoint(double um100ToPoint)
    {
        // The value is scaled by 0.001 into centimeters first, so 1000 becomes 1 cm and then 28.35
        // points.
        return CmToPoint(um100ToPoint * 0.001);
    }
    public static Color RGB(int color)
    {
        // Red comes from the lowest byte, green from the second and blue from the third, so 255
        // gives pure red and 16711680 gives pure blue.
        int red = 255 & color;
        int green = ((65280 & color) >> 8);
        int blue = ((16711680 & color) >> 16);
        return Color.FromArgb(red, green, blue);
    }
    public static int ParseRGB(Color color)
    {
        // Packs R into the highest of the three bytes, so pure red gives 16711680.
        return (color.R * 256 * 256) + (color.G * 256) + color.B;
    }
    #endregion
}
//打印逻辑实现
public static class Print
{
    //可替换符
    public const string cst_prt_PageNumber = "PageNumber";
    /// <summary>
    /// These names appear in brackets inside strings built by ExpTrans.
    /// </summary>
    public const string cst_prt_TotalPage = "TotalPage";
    public const string cst_prt_PrintTime = "PrintTime";
    public const string cst_prt_SumInPage = "SumInPage";
    //配置纸张信息
    public static Dictionary<string, int> ghPaperName = new Dictionary<string, int>();
    public static Dictionary<int, PaperSize> ghPaperSize = new Dictionary<int, PaperSize>();
    //打印机名称
    public static string gsPrintName = "";
    //获取打印机支持的纸张
    public static void GetPaperInfo()
    {
        // Both tables are cleared before the early returns, so a machine with no installed printer
        // leaves them empty.
        ghPaperSize.Clear();
        ghPaperName.Clear();

        if (PrinterSettings.InstalledPrinters == null)
            return;
        if (PrinterSettings.InstalledPrinters.Count == 0)
            return;
        // The printer name is taken from the shared Printer, not from the installed list that was
        // just checked.
        gsPrintName = ESPrinterMain.Printer.PrinterSettings.PrinterName;
        if (ghPaperName.Count > 0)
            ghPaperName.Clear();
        PaperSize paperSize;
        int numPapers = ESPrinterMain.Printer.PrinterSettings.PaperSizes.Count;
        //获得打印机的纸张列表
        PrinterSettings.PaperSizeCollection coll = ESPrinterMain.Printer.PrinterSettings.PaperSizes;
        for (int i = 0; i < numPapers; i++)
        {
            paperSize = coll[i];
            // Dictionary.Add throws if the printer reports two papers with the same name or the
            // same RawKind.
            ghPaperName.Add(paperSize.PaperName, paperSize.RawKind);
            ghPaperSize.Add(paperSize.RawKind, paperSize);
        }
    }
}
