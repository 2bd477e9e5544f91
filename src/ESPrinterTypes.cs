using System;
using System.Drawing;
using System.Drawing.Drawing2D;

//Excel 边线样式（模版 border 的 style）
public enum XlLineStyle
{
    xlContinuous = 1,
    xlDash = -4115,
    xlDot = -4118,
    xlDashDot = 4,
    xlDashDotDot = 5,
    xlDouble = -4119,
    xlSlantDashDot = 13,
    xlLineStyleNone = -4142
}

//Excel 边线粗细（模版 border 的 weight）
public enum XlBorderWeight
{
    xlThin = 2,
    xlMedium = -4138,
    xlThick = 4
}

//ESPrinterMain.gaPropName 的下标
public enum GPropertyName
{
    Orientation = 3,
    IgnoreColor = 7,
    PaperSize = 14
}

//ESPrinterMain.gaPropName 的下标（旧名称）
public enum propName
{
    Top = 0,
    Bottom = 1,
    LandScape = 3,
    Zoom = 4,
    LineArt = 7,
    PrintArea = 9,
    Left = 10,
    TopMargin = 11,
    RightMargin = 12,
    BottomMargin = 13,
    OverPrint = 18,
    OutGravityMode = 20,
    ExceptField = 21,
    PageZoomAdjust = 24,
    PageFullAdjust = 25,
    FitToPagesWide = 27,
    FitToPagesTall = 28
}

//行所在的区
public enum esPageSection
{
    Content = 0,
    ReportHeader = 1,
    PageHeader = 2,
    PageFooter = 3,
    ReportFooter = 4
}

//模版的排列方式
public enum esCaseStyle
{
    esSimple = 1,
    esByRow = 2,
    esByCol = 3,
    esCross = 4
}

//交叉表字段的区域
public enum crossFieldType
{
    esFTData = 0,
    esFTRow = 1,
    esTColumn = 2
}

//打印数据类型
public enum Enum_DataTypeInPrt
{
    esPrtTypePic = 6
}

public delegate void MyMsg(string sMsg, string Title);

//打印页册
public class tBook
{
    public int PagesNum;
    public int CurPage;
    public int PageStart;
    public int PageEnd;
    public int Copies;
    public bool Finished;
}

public class ClassPage
{
    public int SheetIndex;
}

//边线
public struct LineInfo
{
    public Color Color;
    public DashStyle Style;
    public float Width;
    public float[] compoundarray;
}

public struct BorderInfo
{
    public LineInfo Left;
    public LineInfo Top;
    public LineInfo Right;
    public LineInfo Bottom;
}

//单元格样式
public class Style
{
    public StringFormat Alignment = new StringFormat();
    public int Orientation;
    public int Auto_Wrap;
    public string Border_IDs;
    public Color Bg_Color;
    public Color Text_Color;
    public int Font_ID;
    public int ID;
    public int Indent;
    public bool ShrinkToFit;
}

namespace CLParams
{
    //控件的 COM 事件接口
    public interface IPrinterEvents
    {
        void OnExit(object sender, EventArgs e);
    }

    public interface IObjectSafety
    {
        void GetInterfaceSafetyOptions(int riid, out int pdwSupportedOptions, out int pdwEnabledOptions);
        void SetInterfaceSafetyOptions(int riid, int dwOptionSetMask, int dwEnabledOptions);
    }
}
