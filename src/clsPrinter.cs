/*
 * Pages and renders a report held in a local database. Options fills the tBook with copies and a
 * page range, and must come after PageNum because it clamps the range to PagesNum. SetPageSettings
 * and DrawPages take the arguments of a PrintDocument's QueryPageSettings and PrintPage events,
 * which are raised in that order for each page. Both work from the mPage cursor: SetPageSettings
 * seeds it from PageStart whenever book.CurPage is 0, and DrawPages advances it to PageEnd.
 * PrintPages draws one page as cells, then shapes, then the sheet's watermark.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CLDBCommon;
using System.Drawing.Printing;
public class clsPrinter
{
    public Action<string> popupMsg = null;
    public MyMsg MessageBox = null;
    private bool _canMoveNext;
    public bool CanMoveNext
    {
        get { return _canMoveNext; }
        set { _canMoveNext = value; }
    }
    private bool _canMoveLast;
    public bool CanMoveLast
    {
        get { return _canMoveLast; }
        set { _canMoveLast = value; }
    }
    private string _status;
    public string Status
    {
        get { return _status; }
        set { _status = value; }
    }
    /// <summary>
    /// Holds the page being rendered. It is kept apart from book.CurPage, which only the preview
    /// navigation moves.
    /// </summary>
    private int mPage;
    public int PageNum
    {
        set { book.PagesNum = value; }
    }
    public int CurPage
    {
        get { return book.CurPage; }
    }
    /// <summary>
    /// Expects "copies,range". Range "0" means all pages, and otherwise it takes the form
    /// "start-end" and must contain the dash. For example, "2,3-99" with 10 pages gives Copies 2
    /// and pages 3 to 10, and "-3,5-2" gives Copies 3 and pages 5 to 5. A non-numeric copies field
    /// keeps the previous count, and that count is raised to 1 if it was 0.
    /// </summary>
    public string Options
    {
        set
        {
            this._options = value;
            string opt = value;
            string[] po = opt.Split(new char[] { ',' });
            string page;
            string pageStart, pageEnd;
            if (Pubfunc.isNumeric(po[0]))
            {
                book.Copies = Math.Abs(int.Parse(po[0]));
            }
            if (book.Copies == 0)
            {
                book.Copies = 1;
            }
            page = po[1];
            if (page == "0") //全部页
            {
                book.PageStart = 1;
                book.PageEnd = book.PagesNum;
                return;
            }
            pageStart = page.Split(new char[] { '-' })[0];
            pageEnd = page.Split(new char[] { '-' })[1];
            // An empty side of the dash becomes 1, so "4-" yields start 4 and end 1, which the
            // check below then raises to 4.
            book.PageStart = string.IsNullOrEmpty(pageStart) ? 1 : int.Parse(pageStart);
            book.PageEnd = string.IsNullOrEmpty(pageEnd) ? 1 : int.Parse(pageEnd);
            if (book.PageStart < 1 || book.PageStart > book.PagesNum)
                book.PageStart = 1;
            // PageStart is already within 1..PagesNum at this point, so copying it to PageEnd
            // needs no further clamping.
            if (book.PageEnd < book.PageStart)
            {
                book.PageEnd = book.PageStart;
                return;
            }
            if (book.PageEnd > book.PagesNum)
                book.PageEnd = book.PagesNum;
        }
    }
    private string _options = "";

    private Dictionary<int, ClassPage> gDicPages = new Dictionary<int, ClassPage>();
    tBook book = new tBook();

    /// <summary>
    /// Zeroing CurPage makes the next SetPageSettings call reseed both cursors from PageStart.
    /// </summary>
    public void ResetCurPage()
    {
        book.CurPage = 0;
        mPage = 0;
    }
    /// <summary>
    /// Resolves the sheet of page mPage through cell_all and hands it to ESPrinterMain.SetPrinter
    /// for per-sheet page settings. It throws resource message 22610 when the page has no cells.
    /// </summary>
    public void SetPageSettings(QueryPageSettingsEventArgs e)
    {
        if (book.CurPage == 0)
        {
            book.CurPage = book.PageStart;
            mPage = book.PageStart;
        }
        IESRecordset rsPageNum;
        int sheet;
        var param = new cESParams();
        const string q_sheet = "select distinct p,sh from cell_all where p = ? ";
        param.SetInt(0, "", mPage);
        using (rsPageNum = LocalDB.Database.ExecQuery(q_sheet, param))
        {
            if (rsPageNum.eof)
                throw new Exception(ResourceExternal.Name(22610));

            sheet = rsPageNum.get_fieldsInt("sh");
        }
        ESPrinterMain.SetPrinter(sheet, e);
    }

    /// <summary>
    /// Draws mPage, then reports whether another page follows. With pages 2 to 4 it draws 2, 3 and
    /// 4, and after page 4 HasMorePages is false and mPage stays at 4. When printNow is true,
    /// GetStatus is skipped. The method returns true in every case.
    /// </summary>
    public bool DrawPages(bool printNow, PrintPageEventArgs e)
    {
        PrintPages(mPage, e);
        if (mPage < book.PageEnd)
        {
            mPage += 1;
            e.HasMorePages = true;
        }
        else
        {
            e.HasMorePages = false;
            mPage = book.PageEnd;
        }
        if (printNow) return true;
        GetStatus();
        return true;
    }

    /// <summary>
    /// Refuses to print an empty book, showing message 22610 through both popupMsg and MessageBox.
    /// Both delegates are null by default, so they must be assigned first.
    /// </summary>
    public bool mnFilePrint()
    {
        if (this.book.PagesNum == 0)
        {

            popupMsg(ResourceExternal.Name(22610));

            MessageBox(ResourceExternal.Name(22610), ResourceExternal.Name(15));
            return false;
        }
        ESPrinterMain.Printer.PrinterSettings.Copies = (short)book.Copies;
        ESPrinterMain.Printer.DocumentName = "Excel Server Report";
        // Clearing CurPage lets the first QueryPageSettings of this job restart mPage at
        // PageStart.
        book.CurPage = 0;
        // StandardPrintController prints without the default progress dialog.
        ESPrinterMain.Printer.PrintController = new StandardPrintController();
        ESPrinterMain.Printer.Print();
        return true;
    }
    /// <summary>
    /// A dir of -1 steps back no lower than PageStart. A dir of 1 steps forward up to PagesNum
    /// rather than PageEnd. Any other value only refreshes the status.
    /// </summary>
    public void mnPageUpDown(int dir)
    {
        if (dir == -1 && book.CurPage > book.PageStart) book.CurPage--;
        if (dir == 1 && book.CurPage < book.PagesNum) book.CurPage++;
        GetStatus();
    }
    /// <summary>
    /// An unknown font id falls back to ESPrinterMain.FontName at size 10, and that fallback is not
    /// zoomed. A stored size of 0 also means 10. Stored sizes are scaled and truncated, e.g. 11 at
    /// zoom 0.75 gives 8, but never below 1.
    /// </summary>
    public bool GetFont(int id, out Font font, float zoom)
    {
        using (IESRecordset rsFont = LocalDB.Database.ExecQuery(" select * from font where fontId = " + id))
        {
            if (rsFont.eof)
            {
                font = new Font(ESPrinterMain.FontName, ESPrinterMain.cstFontSize);
            }
            else
            {
                string name = "";
                int size = 0;
                FontStyle style = FontStyle.Regular;
                if (rsFont.get_fieldsInt("bold") == 1) style = style | FontStyle.Bold;
                if (rsFont.get_fieldsInt("italic") == 1) style = style | FontStyle.Italic;
                if (rsFont.get_fieldsInt("strikeout") == 1) style = style | FontStyle.Strikeout;
                if (rsFont.get_fieldsInt("underline") == 1) style = style | FontStyle.Underline;
                if (!string.IsNullOrEmpty(rsFont.get_fieldsText("name"))) name = rsFont.get_fieldsText("name");
                else name = ESPrinterMain.FontName;
                if (rsFont.get_fieldsInt("size") == 0) size = ESPrinterMain.cstFontSize;
                else size = rsFont.get_fieldsInt("size");

                size = Math.Max(1, (int)(size * zoom));

                font = new Font(name, size, style);
            }
        }
        return true;
    }
    /// <summary>
    /// Fills border from the border table and returns true in every case. A missing row yields an
    /// invisible solid line of width 0. The compoundarray field holds space-separated numbers, and
    /// only the first four are read.
    /// </summary>
    public bool GetBorder(int id, out LineInfo border)
    {
        border = new LineInfo();
        using (IESRecordset rsBorder = LocalDB.Database.ExecQuery(string.Format("select * from border where borderId = '{0}'", id)))
        {
            if (rsBorder.eof)
            {

                border.Color = Color.Empty;
                border.Style = System.Drawing.Drawing2D.DashStyle.Solid;
                border.Width = 0;

                return true;
            }
            border.Color = ESPrinterMain.RGB(rsBorder.get_fieldsInt("color"));
            // The stored integer is cast directly to the DashStyle enum.
            border.Style = (System.Drawing.Drawing2D.DashStyle)rsBorder.get_fieldsInt("style");
            if (!string.IsNullOrEmpty(rsBorder.get_fieldsText("compoundarray")))
            {
                var compound = rsBorder.get_fieldsText("compoundarray").Split(new char[] { ' ' });
                border.compoundarray = new float[] { float.Parse(compound[0]), float.Parse(compound[1]), float.Parse(compound[2]), float.Parse(compound[3]) };
            }
            border.Width = rsBorder.get_fieldsInt("width");
            return true;
        }
    }

    /// <summary>
    /// Enables "next" while CurPage is below PageEnd, and enables "last" while CurPage is above
    /// PageStart, in both cases only if the book has pages. Status is resource 22613 filled with
    /// the current page and the page total.
    /// </summary>
    public void GetStatus()
    {
        _canMoveNext = book.CurPage < book.PageEnd && book.PagesNum > 0;
        _canMoveLast = book.CurPage > book.PageStart && book.PagesNum > 0;
        this._status = ResourceExternal.ErrMsg(22613, new string[] {
            book.CurPage.ToString(), book.PagesNum.ToString() });
    }


    //打印
    private void PrintPages(int pageIndex, PrintPageEventArgs e)
    {
        IESRecordset rsPageNum;
        int sheet;
        var param = new cESParams();
        const string q_sheet = "select distinct p,sh from cell_all where p = ? ";
        param.SetInt(0, "", pageIndex);
        using (rsPageNum = LocalDB.Database.ExecQuery(q_sheet, param))
        {
            if (rsPageNum.eof)
                throw new Exception(ResourceExternal.Name(22610));

            sheet = rsPageNum.get_fieldsInt("sh");
        }

        // Sheet Zoom is a percentage, so "75" scales the whole page drawing to 0.75. The same
        // factor, scaleZoom, also shrinks fonts and the watermark font size.
        e.Graphics.PageScale = (float.Parse(ESPrinterMain.ghSheets[sheet]["Zoom"]) / 100f);

        ClassPage page = new ClassPage();
        page.SheetIndex = sheet;
        // Only the first ClassPage made for a page index is cached; later prints of the same page
        // keep that entry.
        if (!gDicPages.ContainsKey(pageIndex))
        {
            gDicPages.Add(pageIndex, page);

        }

        Cell cell;
        float scaleZoom = (float.Parse(ESPrinterMain.ghSheets[sheet]["Zoom"]) / 100f);

        ShapeItem shape;
        // Cells are drawn in ID order, and any cell that getCELL rejects is skipped without
        // stopping the page.
        using (IESRecordset rs = LocalDB.Database.ExecQuery("select * from __CELL WHERE p= '" + pageIndex + @"' ORDER BY ID "))
        {
            while (!rs.eof)
            {
                cell = new Cell();
                if (getCELL(rs, ref cell, scaleZoom))
                {
                    cell.Draw(e.Graphics, -1, -1);
                }
                rs.MoveNext();
            }
        }

        // The page-index parameter is reused here. Ordering by Zorder makes shapes with a higher
        // Zorder paint over lower ones and over all cells.
        using (IESRecordset rs = LocalDB.Database.ExecQuery("select * from __Shape where Page = ? order by Zorder", param))
        {
            while (!rs.eof)
            {
                shape = new ShapeItem();
                shape.Top = (float)rs.get_fieldsDouble("Top");
                shape.Left = (float)rs.get_fieldsDouble("Left");
                shape.Height = (float)rs.get_fieldsDouble("Height");
                shape.Width = (float)rs.get_fieldsDouble("Width");
                shape.Handle = rs.get_fieldsInt("handle");
                shape.ShapeType = rs.get_fieldsInt("type");

                shape.Draw(e);

                rs.MoveNext();
            }
        }

        using (IESRecordset rs = LocalDB.Database.ExecQuery(string.Format("select * from waterMarking where SheetId = '{0}' ", sheet)))
        {
            // Only the first watermark row of the sheet is used, and it is drawn last, on top of
            // cells and shapes.
            if (rs.rowCount > 0)
            {
                var w = new WaterMarking();
                w.Word = rs.get_fieldsText("content", "");
                w.Type = rs.get_fieldsInt("type");
                w.FontName = rs.get_fieldsText("fontName", "");
                w.FontSize = rs.get_fieldsInt("fontSize") * scaleZoom;
                w.FontColor = Color.FromArgb(rs.get_fieldsInt("fontColor"));
                w.Angle = rs.get_fieldsInt("angle");
                w.Position = rs.get_fieldsInt("position");

                var img = rs.get_fieldsText("image", "");
                // The image column holds Base64 text. The decoded bitmap is disposed once Create
                // has drawn it.
                if (!string.IsNullOrEmpty(img))
                {
                    var bytes = Convert.FromBase64String(img);
                    var stream = new System.IO.MemoryStream(bytes);
                    w.Image = new Bitmap(stream);
                }

                w.Height = (int)(e.PageBounds.Height * 0.72);
                w.Width = (int)(e.PageBounds.Width * 0.72);

                w.Opacity = rs.get_fieldsInt("opacity");
                w.ImgWidth = rs.get_fieldsInt("ImgWidth");
                w.ImgHeight = rs.get_fieldsInt("ImgHeight");
                w.Create(e.Graphics);
                if (w.Image != null) w.Image.Dispose();
            }
        }
    }

    //获得当前单元格的打印参数
    private bool getCELL(IESRecordset rs, ref Cell cell, float scaleZoom)
    {
        if (rs.eof)
        {
            return false;
        }

        float x = (float)rs.get_fieldsDouble("left");
        float y = (float)rs.get_fieldsDouble("Top");
        float w = (float)rs.get_fieldsDouble("Width");
        float h = (float)rs.get_fieldsDouble("Height");
        cell = PopCELL(x, y, w, h);
        Style style;
        //单元格非法格式化打印信息的数据
        if (!getSTYLE(rs.get_fieldsInt("styleID"), out style))
        {
            return false;
        }

        Font f;
        if (!GetFont(style.Font_ID, out f, scaleZoom))
        {
            return false;
        }

        cell.font = f;
        // Border ids are read in the order top, bottom, left, right, which differs from the order
        // in which they are assigned to cell.borders below.
        string[] ids = style.Border_IDs.Split(new char[] { ' ' });
        if (ids.Length < 4) return false;
        LineInfo left, right, top, bottom;
        if (
            !GetBorder(int.Parse(ids[0]), out top) ||
            !GetBorder(int.Parse(ids[1]), out bottom) ||
            !GetBorder(int.Parse(ids[2]), out left) ||
            !GetBorder(int.Parse(ids[3]), out right)
            )
            return false;

        cell.text = rs.get_fieldsText("txt", "");
        cell.backColor = style.Bg_Color;
        cell.foreColor = style.Text_Color;
        cell.font = f;
        cell.borders.Left = left;
        cell.borders.Top = top;
        cell.borders.Right = right;
        cell.borders.Bottom = bottom;
        cell.stringFormat = style.Alignment;
        cell.rotation = style.Orientation;
        cell.wrapText = style.Auto_Wrap == 1;
        cell.leadingSpaces = style.Indent;
        cell.shrinkToFit = style.ShrinkToFit;

        // Copied cells keep their layout but hide their text, and the padding fields carry the
        // row's height, width and heightAll values instead of margins.
        if (rs.get_fieldsInt("isCopy") == 1)
        {
            cell.suppressText = true;
            cell.leftPadding = h;
            cell.rightPadding = w;
            cell.topPadding = (float)rs.get_fieldsDouble("heightAll");
        }
        else
        {
            cell.suppressText = false;
        }

        return true;
    }

    /// <summary>
    /// Starts a cell with the given bounds, an empty background, black text and four invisible
    /// borders, so that fields getCELL does not set keep neutral values.
    /// </summary>
    Cell PopCELL(float x, float y, float w, float h)
    {
        Cell cell = new Cell();

        cell.bounds = new RectangleF(new PointF(x, y), new SizeF(w, h));
        cell.backColor = Color.Empty;
        cell.foreColor = Color.Black;

        BorderInfo border = new BorderInfo();
        InitBorderInfo(ref border.Left);
        InitBorderInfo(ref border.Top);
        InitBorderInfo(ref border.Right);
        InitBorderInfo(ref border.Bottom);
        cell.borders = border;

        return cell;
    }

    void InitBorderInfo(ref LineInfo info)
    {
        info.Color = Color.Empty;
        info.Style = System.Drawing.Drawing2D.DashStyle.Solid;
        info.Width = 0;
    }

    /// <summary>
    /// Loads a style and returns true even when the id is missing. In that case it supplies
    /// centred, top-aligned text, black on an empty background, font 0 and border ids "0 0 0 0".
    /// </summary>
    bool getSTYLE(int iStyleID, out Style style)
    {
        style = new Style();
        using (IESRecordset rsStyle = LocalDB.Database.ExecQuery("Select * from style where id = " + iStyleID))
        {
            if (rsStyle.eof)
            {
                style.Alignment.Alignment = StringAlignment.Center;
                style.Alignment.LineAlignment = StringAlignment.Near;
                style.Orientation = 0;
                style.Auto_Wrap = 0;
                style.Border_IDs = "0 0 0 0";
                style.Bg_Color = Color.Empty;
                style.Text_Color = Color.Black;
                style.Font_ID = 0;
                style.ID = 0;
                style.Indent = 0;
                style.ShrinkToFit = false;
                return true;
            }
            style.Alignment.Alignment = (StringAlignment)rsStyle.get_fieldsInt("alignment");
            style.Alignment.LineAlignment = (StringAlignment)rsStyle.get_fieldsInt("lineAlignment");
            style.Orientation = rsStyle.get_fieldsInt("Orientation");
            style.Border_IDs = rsStyle.get_fieldsText("borders");
            style.Auto_Wrap = rsStyle.get_fieldsInt("AutoWrap");
            // A stored color of 0 means the default (an empty background, black text). Any other
            // value is converted through ESPrinterMain.RGB.
            style.Bg_Color = rsStyle.get_fieldsInt("BgColor") == 0 ?
                Color.Empty : ESPrinterMain.RGB(rsStyle.get_fieldsInt("BgColor"));
            style.Text_Color = rsStyle.get_fieldsInt("txtColor") == 0 ?
                Color.Black : ESPrinterMain.RGB(rsStyle.get_fieldsInt("txtColor"));
            style.Font_ID = rsStyle.get_fieldsInt("FontID");
            style.ID = rsStyle.get_fieldsInt("ID");
            style.Indent = rsStyle.get_fieldsInt("Indent");
            style.ShrinkToFit = rsStyle.get_fieldsInt("ShrinkToFit") == 1;
            // An empty border list is replaced so that getCELL always finds four ids to split.
            if (string.IsNullOrEmpty(style.Border_IDs))
            {
                style.Border_IDs = "0 0 0 0";
            }
            return true;
        }
    }
}
