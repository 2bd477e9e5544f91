/*
 * Turns a sheet-based report template into paged print output held in a local database. tbInit
 * resets the book and calls RunPrintJob, which runs three stages inside one transaction.
 * CreateFromTp parses the strings set through TpXml, RcXml, PropXml and ShapeXml and loads them
 * into working tables. DataPretreatment applies the color, overprint and print-area rules.
 * CreateReport drops hidden or empty cells, sizes rows and columns, splits rows into pages, places
 * cells and shapes, fills placeholders and copies the result to cell_all. Per-sheet settings pass
 * between the steps in ESPrinterMain.ghSheets, and progress is reported through popupMsg.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net;
using System.IO;
using CLDBCommon;

/// <summary>
/// One instance keeps the parsed XML elements and the tBook between calls. Per-sheet settings live
/// in ESPrinterMain.ghSheets instead, which Load_SheetProp clears and refills on each run, so every
/// instance reads and writes the same sheet dictionary.
/// </summary>
public class PrinterBook
{
    //sheet:page,page:row,section,sheet:col
    private XmlDocument xmlDoc = new XmlDocument();
    /// <summary>
    /// Reset to 0 by ClearObj and read through ErrNumber; the errDesc field below is reset the same
    /// way and read through ErrDesc.
    /// </summary>
    private int errNumber = 0;
    private string errDesc = "";
    private string rootPath = "";
    /// <summary>
    /// Holds the running page count and the finished flag. setPageStatic writes PagesNum after
    /// paging all sheets, setWaterMarking reads it for [TotalPage], and CreateReport sets Finished
    /// once cell_all is filled.
    /// </summary>
    private tBook book = new tBook();

    /// <summary>
    /// Progress callback. It is invoked at each stage of RunPrintJob and once per page in
    /// setPageStaticOnce, with no null check, so it has to be assigned before tbInit is called.
    /// </summary>
    public Action<string> popupMsg = null;

    /// <summary>
    /// Elements captured by LoadXml. ts, bk, css and cs come from the template string, selectedCell
    /// from RcXml, prop from PropXml and shape from ShapeXml; CreateFromTp hands them to the
    /// LocalDB loaders.
    /// </summary>
    private XmlElement shape;
    private XmlElement root;
    private XmlElement ts;
    private XmlElement bk;
    private XmlElement css;
    private XmlElement selectedCell;
    private XmlElement cs;
    private XmlElement prop;

    //2003/01/13 變數說明
    //p			頁次,
    //r			列號
    //rInPage		列在頁次內的排序,
    //top			列號距離版心上面的距離
    //left		欄號距離版心左邊的距離
    //heightAll	儲存格被分割前的總長
    

    //Report Errors
    public int ErrNumber
    {
        get { return errNumber; }
    }
    public string ErrDesc
    {
        get { return errDesc; }
    }

    //RootPath Of CynoRen
    public string RootPath
    {
        get { return rootPath; }
        set { rootPath = value; }
    }

    //App Form ReportViewer.
    private int tApp = 0;
    /// <summary>
    /// When set to 2, CreateFromTp downloads each shape image and stores a bitmap handle on its
    /// node before the shape data is loaded. Any other value skips the download.
    /// </summary>
    public int App
    {
        get { return tApp; }
        set { tApp = value; }
    }

    //XmlData
    private string xmlTp;
    /// <summary>
    /// Template XML, parsed first by LoadXml. Under the root it must contain ts, WebContent/bk,
    /// WebContent/css and WebContent/cs, plus an att/standard element whose fontname attribute
    /// becomes ESPrinterMain.FontName.
    /// </summary>
    public string TpXml
    {
        get { return xmlTp; }
        set { xmlTp = value; }
    }

    /// <summary>
    /// Its document element becomes selectedCell, which LocalDB.Load_SetCellValInTs receives.
    /// </summary>
    private string rcXml;
    public string RcXml
    {
        get { return rcXml; }
        set { rcXml = value; }
    }

    /// <summary>
    /// Its document element becomes prop, which the print-property, watermark and page-break
    /// loaders in CreateFromTp receive.
    /// </summary>
    private string propXml;
    public string PropXml
    {
        get { return propXml; }
        set { propXml = value; }
    }

    private string opStackXml;
    public string OpStackXml
    {
        get { return opStackXml; }
        set { opStackXml = value; }
    }

    private string options;
    public string Options
    {
        get { return options; }
        set { options = value; }
    }

    /// <summary>
    /// Its document element becomes shape. Each child's baseUrl and src attributes drive LoadImage,
    /// and the same nodes are then passed to LocalDB.LoadShapeData.
    /// </summary>
    private string shapeXml;
    public string ShapeXml
    {
        get { return shapeXml; }
        set { shapeXml = value; }
    }
    //End XmlData

    public bool Finished
    {
        // True only after CreateReport has inserted the cells into cell_all; ClearObj sets it back
        // to false.
        get { return book.Finished; }
    }

    //PagesNum
    public int PagesNum()
    {
        // Total page count across every sheet, taken from the cumulative counter in setPageStatic.
        // It stays zero until a run has paged the sheets.
        return book.PagesNum;
    }

    /// <summary>
    /// ClearObj starts the error fields at zero and empty, and the book at zero pages and not
    /// finished.
    /// </summary>
    public PrinterBook()
    {
        ClearObj();
    }

    //頁尺高度
    private double GetPageHeight(int nSheet)
    {
        // Returns the sheet's paper height in points. PaperSize measures in hundredths of an inch,
        // so t is divided by 100 before InchesToPoint. Only a LandScape entry of "1", or no entry
        // at all, keeps paperSize.Height; any other stored value swaps in Width. Example: an 850 x
        // 1100 paper with LandScape "0" yields 850, that is 8.5 inches, before conversion.
        int t = 0;
        PaperSize paperSize = ESPrinterMain.GetPageSize(nSheet);
        Dictionary<string, string> dhSheet = ESPrinterMain.ghSheets[nSheet];

        if (dhSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.LandScape]))
        {
            string sValue = dhSheet[ESPrinterMain.gaPropName[(int)propName.LandScape]];
            t = (sValue == "1") ? paperSize.Height : paperSize.Width;
        }
        else
        {
            t = paperSize.Height;
        }
        return ESPrinterMain.InchesToPoint(t / 100.0);
    }
    //頁尺寬度
    private double GetPageWidth(int nSheet)
    {
        // Mirror of GetPageHeight: LandScape "1" or no entry keeps paperSize.Width, and any other
        // value swaps in Height. For a given sheet the two methods therefore always return the
        // paper's two different sides.
        int t = 0;
        PaperSize paperSize = ESPrinterMain.GetPageSize(nSheet);
        Dictionary<string, string> dhSheet = ESPrinterMain.ghSheets[nSheet];
        if (dhSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.LandScape]))
        {
            string sValue = dhSheet[ESPrinterMain.gaPropName[(int)propName.LandScape]];
            t = (sValue == "1") ? paperSize.Width : paperSize.Height;
        }
        else
        {
            t = paperSize.Width;
        }
        return ESPrinterMain.InchesToPoint(t / 100.0);
    }
    //Report
    private void ClearObj()
    {
        // tbInit calls this again before each run, so a second run starts from zero pages and not
        // finished.
        errNumber = 0;
        errDesc = "";
        book.PagesNum = 0;
        book.Finished = false;
    }

    //本地数据库
    private IDBAccessor Database
    {
        // Every query and update in this class goes through this accessor, and RunPrintJob opens
        // its transaction on it, so all working-table changes made here during a run belong to
        // that transaction.
        get { return LocalDB.Database; }
    }

    //初始化並建立Report
    public bool tbInit(int nMethod)
    {
        // Returns false when a stage reports failure. An exception from a stage is rethrown by
        // RunPrintJob after rollback.
        ClearObj();
        return RunPrintJob(nMethod);
    }

    //建立Report
    internal bool RunPrintJob(int nMethod)
    {
        // Stage order matters. DataPretreatment and CreateReport read the working tables and
        // ghSheets that CreateFromTp fills, and CreateReport pages cells that DataPretreatment has
        // already trimmed to the print area.
        try
        {
            Database.BeginTrans();


            // Progress texts are looked up in ResourceExternal by number; each stage posts one
            // before it starts.
            popupMsg(ResourceExternal.Name(22604));

            if (!CreateFromTp(nMethod))
            {
                return false;
            }
            if (!DataPretreatment())
            {
                return false;
            }


            popupMsg(ResourceExternal.Name(22605));

            if (!CreateReport())
            {
                return false;
            }
            // The commit happens only after all three stages have returned true.
            Database.CommitTrans();

            popupMsg(ResourceExternal.Name(22606));

            return true;
        }
        catch (Exception e)
        {
            // On any exception the message is reported, the changes of the run are rolled back and
            // the exception is rethrown to the caller.
            popupMsg(ResourceExternal.Name(22616) + e.Message);
            Database.RollbackTrans();
            throw(e);
        }
    }

    //Load Primary Data
    private bool CreateFromTp(int nMethod)
    {
        // The XML elements are parsed first because every loader below receives one of them.
        if (!LoadXml())
        {
            return false;
        }

        popupMsg(ResourceExternal.Name(22607));
        // Both loaders take the prop element, and they run before Load_SheetProp queries the _prop
        // table.
        LocalDB.Load_PrintProp(prop);
        LocalDB.Load_WaterMarking(prop);

        //Load  Sheet Prop
        if (!Load_SheetProp()) 
        {
            return false;
        }

        LocalDB.Load_PageBreaks(prop);

        // Collects excluded field ids from each sheet that is not overprint and has OutGravityMode
        // "0". Each such sheet's ExceptField list is merged into fldsNotPrint with a comma
        // separator. MergeInSF pastes the result into an SQL "not in (...)" clause, so it must
        // stay a comma-separated list of ids. A sheet with OverPrint "1", with no OutGravityMode
        // entry or with no ExceptField adds nothing.
        string fldsNotPrint = "";
        foreach (KeyValuePair<int, Dictionary<string, string>> kv in ESPrinterMain.ghSheets)
        {
            Dictionary<string, string> spSheet = kv.Value;
            bool isCellOverprint;
            if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.OverPrint]))
            {
                isCellOverprint = spSheet[ESPrinterMain.gaPropName[(int)propName.OverPrint]] == "1";
            }
            else
            {
                isCellOverprint = false;
            }

            if (!isCellOverprint)
            {
                if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.OutGravityMode]))
                {
                    if (spSheet[ESPrinterMain.gaPropName[(int)propName.OutGravityMode]] == "0")
                    {
                        if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.ExceptField]))
                        {
                            Pubfunc.f_mergeSet(spSheet[ESPrinterMain.gaPropName[(int)propName.ExceptField]], ref fldsNotPrint, ',');
                        }
                    }
                }
            }
        }
        LocalDB.FldsNotPrint = fldsNotPrint;

        // Sheet, _t and _f data are loaded before the cell loaders. MergeInSF at the end needs
        // both _f and _cell to be filled.
        LocalDB.Load_Sheet(bk);
        LocalDB.Load_t(ts);
        LocalDB.Load_f(ts);
        LocalDB.Load_delFldsNotInOverprintFlds();
        LocalDB.Load_specialSize(bk);

        XmlElement oe;
        // The border and font lists are loaded only when their node exists and has at least one
        // child; Load_Style runs in every case.
        if (css.SelectSingleNode("borders") != null)
        {
            oe = (XmlElement)css.SelectSingleNode("borders");
            if (oe.ChildNodes.Count > 0)
            {
                LocalDB.Load_Border(oe);
            }
        }
        if (css.SelectSingleNode("fonts") != null)
        {
            oe = (XmlElement)css.SelectSingleNode("fonts");
            if (oe.ChildNodes.Count > 0)
            {
                LocalDB.Load_Font(oe);
            }
        }
        LocalDB.Load_Style(css);
        popupMsg(ResourceExternal.Name(22608));
        // Cells are loaded from three sources in this order: the ts data, then the selected-cell
        // values, then the cs element.
        LocalDB.Load_CellInTs();
        LocalDB.Load_SetCellValInTs(selectedCell);
        LocalDB.Load_CellInCs(cs);
        // Runs after all cell loads because it rewrites r2 or c2 of the loaded _cell rows.
        MergeInSF();

        // The image download comes first so that the HANDLE attributes set by LoadImage are
        // already on the shape nodes passed to LoadShapeData.
        if (tApp == 2)
        {
            LoadImage(shape);
        }
        LocalDB.LoadShapeData(shape);

        return true;
    }

    //Load Xml Data
    private bool LoadXml()
    {
        // The single xmlDoc is reloaded four times, and each LoadXml replaces the document's
        // content. ts, bk, css and cs are therefore captured before RcXml is loaded, and later
        // code works only through these captured element references.
        try
        {
            xmlDoc.LoadXml(xmlTp);
            root = xmlDoc.DocumentElement;
            // SelectSingleNode returns null for a missing path. A missing bk fails at once below
            // with a NullReferenceException; the others fail when they are first used.
            ts = (XmlElement)root.SelectSingleNode("ts");
            bk = (XmlElement)root.SelectSingleNode("WebContent/bk");
            css = (XmlElement)root.SelectSingleNode("WebContent/css");

            // The XPath starts with //, so the search runs from the document root rather than
            // inside bk. The first att/standard anywhere in the template supplies the font name,
            // and a missing element throws on GetAttribute.
            XmlElement xmlAtts = (XmlElement)bk.SelectSingleNode("//att/standard");
            ESPrinterMain.FontName = xmlAtts.GetAttribute("fontname");

            cs = (XmlElement)root.SelectSingleNode("WebContent/cs");

            xmlDoc.LoadXml(rcXml);
            selectedCell = xmlDoc.DocumentElement;

            xmlDoc.LoadXml(propXml);
            prop = xmlDoc.DocumentElement;

            xmlDoc.LoadXml(shapeXml);
            shape = xmlDoc.DocumentElement;

            // Every failure leaves through the catch as a rethrown exception, so callers see
            // either true or an exception.
            return true;
        }
        catch (Exception e)
        {
            throw(e);
        }

    }

    //Load Prop Of Sheets
    public bool Load_SheetProp()
    {
        // Clearing first keeps sheets from a previous run out of the map.
        ESPrinterMain.ghSheets.Clear();
        
        // propType 1 rows are note-print entries handled by setNotePrint and setWaterMarking, so
        // they are excluded here.
        string s = "select * from _prop where propType <> 1 order by sh,propName";
        using (IESRecordset rsProp = Database.ExecQuery(s, null))
        {
            // Having no sheet properties at all is treated as an error, and an exception with a
            // resource message is raised.
            if (rsProp.eof)
            {
                throw (new Exception(ResourceExternal.Name(22603)));
            }

            int nSheet = 0;
            int nSheetPre = 0;
            Dictionary<string, string> spProp = null;

            // Rows are sorted by sh, so a change of sh starts a new dictionary. Each sheet's
            // properties then land in one map keyed by propName, with propValue1 as the value.
            // Example: rows (1,A,x), (1,B,y), (2,A,z) give ghSheets {1:{A:x,B:y}, 2:{A:z}}. A
            // repeated propName within one sheet makes Dictionary.Add throw.
            while (!rsProp.eof)
            {
                nSheet = rsProp.get_fieldsInt("sh");
                if (nSheet != nSheetPre)
                {
                    spProp = new Dictionary<string, string>();
                    ESPrinterMain.ghSheets.Add(nSheet, spProp);
                }
                spProp.Add(rsProp.get_fieldsText("propName"), rsProp.get_fieldsText("propValue1"));
                nSheetPre = nSheet;
                rsProp.MoveNext();
            }
            return true;
        }
    }

    //以合併的START格當基礎,  進行堆疊儲存格的合併
    private void MergeInSF()
    {
        // Reads every field marked merge = 1 together with the style of its _t row, skipping
        // fields listed in FldsNotPrint. The style decides whether equal neighbours are merged
        // down rows or across columns. Fields whose style is neither esByRow nor esByCol are
        // passed over.
        string s = " select *,(select style from _t where _t.id = _f.tId) as flag from _f where merge = 1 ";
        if (!string.IsNullOrEmpty(LocalDB.FldsNotPrint))
        {
            s += " and id not in (" + LocalDB.FldsNotPrint + ") ";
        }
        using (IESRecordset fldStart = Database.ExecQuery(s))
        {
            while (!fldStart.eof)
            {
                if (fldStart.get_fieldsInt("flag") == (int)esCaseStyle.esByRow)		//行向
                {
                    doMerge((int)esCaseStyle.esByRow, fldStart.get_fieldsInt("id"), fldStart.get_fieldsInt("r1"), fldStart.get_fieldsInt("c1"), fldStart.get_fieldsInt("r2"), fldStart.get_fieldsInt("c2"), fldStart.get_fieldsInt("mergeDependFld"));
                }
                else if (fldStart.get_fieldsInt("flag") == (int)esCaseStyle.esByCol)	//列
                {
                    doMerge((int)esCaseStyle.esByCol, fldStart.get_fieldsInt("id"), fldStart.get_fieldsInt("r1"), fldStart.get_fieldsInt("c1"), fldStart.get_fieldsInt("r2"), fldStart.get_fieldsInt("c2"), fldStart.get_fieldsInt("mergeDependFld"));
                }
                fldStart.MoveNext();
            }
        }
    }

    //合併方格tFlag =2 or 3
    private void doMerge(int tFlag, int fldId, int r1, int c1, int r2, int c2, int mergeDependFieldId)
    {
        // Returns at once unless the field spans at least three positions in its merge direction:
        // r2 - r1 >= 2 for esByRow, or c2 - c1 >= 2 for esByCol. Example: a by-row field with r1 =
        // 5 and r2 = 6 returns here, while r2 = 7 goes on. Any other tFlag also returns.
        if (((r2 - r1 < 2) || (tFlag != (int)esCaseStyle.esByRow)) && ((c2 - c1 < 2) || (tFlag != (int)esCaseStyle.esByCol)))
        {
            return;
        }

        // sqlB selects this field's cells inside its own rectangle. sqlA, built next, selects the
        // cells of the field it depends on, inside that field's rectangle as read from _f.
        string s = " select * from _cell where fId = '{0}' and r1>= '{1}' and c1>= '{2}' and r2 <= '{3}' and c2 <= '{4}' ";
        string sqlB = string.Format(s, fldId, r1, c1, r2, c2);

        string sqlA = "";

        //判斷所依附數據欄位(即START欄)對應的起始及結束座標
        using(IESRecordset rsDependFld = Database.ExecQuery(" select * from _f where Id = '"+mergeDependFieldId+"' "))
        {
            s = " select * from _cell where fId = '"+mergeDependFieldId+"' and r1 >= '"+rsDependFld.get_fieldsInt("r1")+"'";
            s += " and c1 >= '"+rsDependFld.get_fieldsInt("c1")+"' and r2 <= '"+ rsDependFld.get_fieldsInt("r2")+"'";
            s += " and c2 <='"+ rsDependFld.get_fieldsInt("c2")+"' ";
            sqlA = s;
        }
       
        //判斷該欄或列相關數據欄位是否有重復值, 有的話則只顯示一次或case by case
        using(IESRecordset table1 = Database.ExecQuery(sqlB), table2 = Database.ExecQuery(sqlA))
        {
            if (table1.eof)
            {
                return;
            }

            string value1 = "";
            string value2 = "";
            string runValue1 = "";
            string runValue2 = "";

            int mergeStart, runStart, runEnd, jStart, jEnd;
            // For esByRow the loop walks rows r1..r2 at column c1; for esByCol it walks columns
            // c1..c2 at row r1. startField, endField and fixedField name the matching _cell
            // columns for the update.
            jStart = (tFlag == (int)esCaseStyle.esByRow) ? r1 : c1;
            jEnd = (tFlag == (int)esCaseStyle.esByRow) ? r2 : c2;
            runStart = jStart;
            runEnd = jStart;
            mergeStart = 0;

            string startField, endField, fixedField;
            startField = (tFlag == (int)esCaseStyle.esByRow) ? "r1" : "c1";
            endField = (tFlag == (int)esCaseStyle.esByRow) ? "r2" : "c2";
            fixedField = (tFlag == (int)esCaseStyle.esByRow) ? "c1" : "r1";

            int mergeEnd, fixedPos;
            mergeEnd = 0;
            fixedPos = (tFlag == (int)esCaseStyle.esByRow) ? c1 : r1;
            for (int j = jStart; j <= jEnd; j++)
            {
                // Set when a run of equal values has just closed, or has reached the last
                // position, and must be written back as one merged cell.
                bool lastNeedMerge = false;

                value1 =  table1.get_fieldsText("v");

                // When the depend field has no cells, value2 stays empty on every step, so only
                // this field's own values decide the runs.
                if (table2.rowCount == 0)
                {
                    value2 = "";
                }
                else
                {
                    value2 = table2.get_fieldsText("v");
                }

                // Null values count as empty, which matches the initial empty run values.
                if (string.IsNullOrEmpty(value1))
                {
                    value1 = "";
                }
                if (string.IsNullOrEmpty(value2))
                {
                    value2 = "";
                }

                //The Mechanism: Merger When Value Are Same
                //合併機制:當相鄰格子的數據欄位值皆相同時.

                if ((value1 == runValue1) && (value2 == runValue2))
                {
                    // The same pair of values as the current run, so the run grows to j.
                    runEnd = j;
                    // At the last position, a run of two or more non-empty values is closed here,
                    // because no later differing value will close it.
                    if ((j == jEnd) && (runEnd > runStart) && (runValue1.Length > 0))
                    {
                        lastNeedMerge = true;
                        mergeStart = runStart;
                        mergeEnd = runEnd;
                    }
                }
                else
                {
                    // A different value closes the previous run. It is merged only when it covers
                    // two or more positions and its own value is not empty; then a new run starts
                    // at j. Example, by-row r1=1..4 at c1=2 with values A,A,A,B and an empty
                    // depend field: j=1 starts run A, j=2 and 3 extend it, and j=4 sees B and
                    // writes r2 = 3, merged = 1 to the cell with r1 = 1, c1 = 2. The single B is
                    // left alone.
                    if ((runEnd > runStart) && (runValue1.Length > 0))
                    {
                        lastNeedMerge = true;
                        mergeStart = runStart;
                        mergeEnd = runEnd;
                    }
                    runValue1 = value1;
                    runValue2 = value2;
                    runStart = j;
                    runEnd = j;
                }
                if (lastNeedMerge)
                {
                    // The run's first cell is stretched to the run's end and flagged merged. The
                    // other cells of the run stay in _cell until setErrorOfRowCol deletes cells
                    // lying inside a merged cell.
                    sqlB = " update _cell set merged = 1,{0}='{1}' where fId = '{2}' and {3} = '{4}' and {5} = '{6}'";
                    sqlB = string.Format(sqlB, endField,mergeEnd,fldId,startField,mergeStart,fixedField,fixedPos);
                    Database.ExecSql(ref sqlB);
                }

                // Both cursors advance together; table2 is moved only when it has rows.
                table1.MoveNext();
                if (table2.rowCount > 0)
                {
                    table2.MoveNext();
                }
            }
        }
    }
    
    //合併圖塊
    private void LoadImage(XmlElement shapeRoot)
    {

        //初始化分開圖
        string tempDir = System.IO.Path.GetTempPath();
        // The user temp folder is preferred. If it comes back empty, RootPath is used instead, and
        // images go into a fixed subfolder that is created on demand.
        if (string.IsNullOrEmpty(tempDir))
        {
            tempDir = rootPath + "\\";
        }

        string tempDirDefine = "cynoren\\";
        tempDir = tempDir + tempDirDefine;
        if (!Directory.Exists(tempDir))
        {
            Directory.CreateDirectory(tempDir);
        }

        //clear ALL
        Clipboard.Clear();

        string nNewPath;
        int i;
        // Every child of the shape root is examined, and children without a src attribute get no
        // HANDLE. The clipboard is cleared beforehand because each image passes through it;
        // Windows Forms clipboard calls require an STA thread.
        for (i = 0; i < shapeRoot.ChildNodes.Count; i++)
        {
            string imgPath, imgName;
            XmlElement shapeNode = (XmlElement)shapeRoot.ChildNodes[i];
            imgPath = shapeNode.GetAttribute("baseUrl");
            if (!string.IsNullOrEmpty(shapeNode.GetAttribute("src")))
            {
                // src becomes a name relative to baseUrl. A leading "../" loses its two dots, so
                // "../img/a.png" becomes "/img/a.png", and that name is appended to baseUrl for
                // the download.
                if (shapeNode.GetAttribute("src").StartsWith("../"))
                {
                    imgName = shapeNode.GetAttribute("src").Substring(2);
                }
                else
                {
                    imgName = shapeNode.GetAttribute("src");
                }
                // Chart images drop the "/chart/" prefix in their local file name, so
                // "/chart/c1.png" is saved as c1.png directly in the temp subfolder. Other names
                // keep their path below it.
                if (imgName.StartsWith("/chart/"))
                {
                    nNewPath = tempDir + imgName.Substring(7);
                }
                else
                {
                    nNewPath = tempDir + imgName;
                }

                // The resolved local path must start with the temp subfolder plus a separator,
                // compared without case. A src that resolves elsewhere, for example through extra
                // ".." parts, raises ArgumentException, and RunPrintJob then rolls the run back.
                string fullTempDir = Path.GetFullPath(tempDir);
                if (!fullTempDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    fullTempDir += Path.DirectorySeparatorChar;
                }
                if (!Path.GetFullPath(nNewPath).StartsWith(fullTempDir, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("src");
                }

                //write File
                WebClient wc = new WebClient();
                // The remote file is fetched from baseUrl + imgName, which still includes the
                // "/chart/" part that the local name dropped.
                wc.DownloadFile(imgPath + imgName, nNewPath);

                // The image goes through the clipboard and back into a new Bitmap, which is made
                // transparent. GetHbitmap creates a GDI bitmap handle that is stored as an int in
                // the node's HANDLE attribute. Disposing the Bitmap does not release that GDI
                // handle, so it stays usable later when shapes are split.
                using (Image img = Image.FromFile(nNewPath))            //Make Handle
                {
                    Clipboard.SetImage(img);
                    if (Clipboard.ContainsImage())
                    {
                        int nHandle;
                        using (Bitmap bmp = new Bitmap(Clipboard.GetImage()))
                        {
                            bmp.MakeTransparent();    //make transparent
                            nHandle = bmp.GetHbitmap().ToInt32();
                            shapeNode.SetAttribute("HANDLE", nHandle.ToString());
                        }
                    }
                }
            }
        }
    }

    //數據前處理
    private bool DataPretreatment()
    {

        int nSheet;
        Dictionary<string, string> spSheet;
        // One parameter list is reused for every statement, and it is cleared before each so that
        // indexes start at 0.
        CLDBCommon.cESParams lp = new CLDBCommon.cESParams();

        foreach (KeyValuePair<int, Dictionary<string, string>> kv in ESPrinterMain.ghSheets)
        {
            nSheet = kv.Key;
            spSheet = kv.Value;
            //step:背景圖及邊框圖
            if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.LineArt]) 
                && spSheet[ESPrinterMain.gaPropName[(int)propName.LineArt]] == "1")
            {
                // LineArt "1" turns colors to black and white. Styles lose their background color
                // and get black text, and borders become black.
                lp.Clear();
                string sqlB = "update style set bgColor = ? ";
                lp.SetInt(0, "", 0);
                Database.ExecSql(ref sqlB, lp);

                lp.Clear();
                sqlB = "update style set txtColor = ? where txtColor <> ? ";
                lp.SetInt(0, "", ESPrinterMain.ParseRGB(Color.Black));
                lp.SetInt(1, "", ESPrinterMain.ParseRGB(Color.Black));
                Database.ExecSql(ref sqlB, lp);

                lp.Clear();
                sqlB = " update border set Color = ? where Color <> ? ";
                lp.SetInt(0, "", ESPrinterMain.ParseRGB(Color.Black));
                lp.SetInt(1, "", ESPrinterMain.ParseRGB(Color.Black));
                Database.ExecSql(ref sqlB, lp);
            }
            //step:不列印格線
            if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.OverPrint]) 
                && spSheet[ESPrinterMain.gaPropName[(int)propName.OverPrint]] == "1")
            {
                // OverPrint "1" empties the borders of every style used by this sheet's cells, so
                // no grid lines are drawn for them.
                lp.Clear();
                string sqlB = "update style set borders = '' where id in (select styleId from _cell c where c.sh = ?) ";
                lp.SetInt(0, "", nSheet);
                Database.ExecSql(ref sqlB, lp);
            }

            // propValue2 of the PrintArea row may hold a list of areas. When it is empty or the
            // row is missing, the single area in that row's r1..r2 and c1..c2 columns is used
            // below.
            string printAreaTxt = "";
            string sqlAreaTxt = string.Format("select ifnull(propValue2,'') from _prop where sh = '{0}' and propName='{1}'", nSheet, ESPrinterMain.gaPropName[(int)propName.PrintArea]);
            using (IESRecordset rsAreaTxt = Database.ExecQuery(sqlAreaTxt))
            {
                if (rsAreaTxt.rowCount > 0)
                {
                    printAreaTxt = rsAreaTxt.get_fieldsText(0);
                }
            }

            //step:PA以外格線， 第一次先delete PA格線的cell, 第二次去掉stylid，即不繼承格線屬性
            if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.PrintArea]))
            {
                // Deletes this sheet's cells whose top-left corner lies outside the print area.
                // Only r1 and c1 of a cell are tested, so a cell that starts inside but reaches
                // past the edge is kept.
                lp.Clear();
                lp.SetInt(0, "", nSheet);
                lp.SetInt(1, "", nSheet);
                lp.SetText(2, "", ESPrinterMain.gaPropName[(int)propName.PrintArea]);
                string sqlB = " delete from _cell where sh = ? and exists (select * from _prop p where p.sh = ? and p.propName = ? and _cell.sh = p.sh ";
                if (string.IsNullOrEmpty(printAreaTxt))
                {
                    sqlB += " and (_cell.r1 <p.r1 or _cell.r1 > p.r2 or _cell.c1 < p.c1 or _cell.c1 > p.c2)) ";
                }
                else
                {
                    // Each ';' entry is read as r1,c1,r2,c2: parts 0 and 2 bound the rows and
                    // parts 1 and 3 the columns. Each entry needs four comma parts or the indexing
                    // throws. The conditions of the entries are joined with and, so a cell is
                    // deleted only when it is outside every area. Example: "1,1,10,5;20,1,30,5"
                    // deletes a cell at row 15 but keeps one at row 25, column 3.
                    int nParam = 3;
                    foreach (string area in printAreaTxt.Split(';'))
                    {
                        string[] areaParts = area.Split(',');
                        sqlB = sqlB + " and (_cell.r1 <? or _cell.r1 > ? or _cell.c1 < ? or _cell.c1 > ?) ";
                        lp.SetText(nParam++, "", areaParts[0]);
                        lp.SetText(nParam++, "", areaParts[2]);
                        lp.SetText(nParam++, "", areaParts[1]);
                        lp.SetText(nParam++, "", areaParts[3]);
                    }
                    sqlB += ")";
                }
                Database.ExecSql(ref sqlB, lp);

            }



            //step:PA以外圖形， 第一次先delete PA圖形， 第二次去掉stylid，即不繼承格線屬性
            if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.PrintArea]))
            {
                // Shapes are filtered the same way by the row and column of their top-left cell,
                // using the same area text and the same parameter order.
                lp.Clear();
                lp.SetInt(0, "", nSheet);
                lp.SetInt(1, "", nSheet);
                lp.SetText(2, "", ESPrinterMain.gaPropName[(int)propName.PrintArea]);
                string sqlB = " delete from _shape where sheet = ? and exists ";
                sqlB += " ( select * from _prop p where p.sh = ? and p.propName = ? and _shape.sheet = p.sh ";

                if (string.IsNullOrEmpty(printAreaTxt))
                {
                    sqlB += " and ( _shape.topleftcellrow <p.r1 or _shape.topleftcellrow > p.r2 or _shape.topleftcellcol < p.c1 or _shape.topleftcellcol > p.c2 ) )";
                }
                else
                {
                    int nParam = 3;
                    foreach (string area in printAreaTxt.Split(';'))
                    {
                        string[] areaParts = area.Split(',');
                        sqlB = sqlB + " and ( _shape.topleftcellrow <? or _shape.topleftcellrow > ? or _shape.topleftcellcol < ? or _shape.topleftcellcol > ? ) ";
                        lp.SetText(nParam++, "", areaParts[0]);
                        lp.SetText(nParam++, "", areaParts[2]);
                        lp.SetText(nParam++, "", areaParts[1]);
                        lp.SetText(nParam++, "", areaParts[3]);
                    }
                    sqlB += ")";
                }

                Database.ExecSql(ref sqlB, lp);

            }
        }
        return true;
    }

    //頁面的建立
    private bool CreateReport()
    {
        string sqlReportCreate = "";
        popupMsg(ResourceExternal.Name(22609));

        // The steps depend on their order. Cells are pruned and note cells are added before sheet
        // extents are measured. Rows and columns are sized before paging. Placeholders are filled
        // only after paging has fixed the page count.
        if (!setErrorOfRowCol())	//清除空白格線
        {
            return false;
        }
        if (!setNotePrint())		//註列列印
        {
            return false;
        }
        if (!setPageSize())		//頁尺寸
        {
            return false;
        }
        if (!setRowCol())		//Row,col
        {
            return false;
        }
        if (!setPageStatic())	//Page Static
        {
            return false;
        }
        if (!setWaterMarking())
        {
            return false;
        }
        // The final copy uses rInPage as the row number, so rows in cell_all are numbered within
        // each page. It runs after setWaterMarking, so substituted texts are included.
        sqlReportCreate =
            "insert into cell_all " +
            "(p,sh,r,c,top,left,height,width,txt,styleId)" +
            "select p,sh,rInPage,c,top,left,height,width,txt,styleId " +
            "from __cell";
        Database.ExecSql(ref sqlReportCreate);
        // Finished is set only on this success path.
        book.Finished = true;
        return true;
    }

    private bool setErrorOfRowCol()
    {
        // Deletes cells lying wholly inside a zero-height row range of _rowheight, then cells
        // lying wholly inside a zero-width column range of _colwidth, so hidden rows and columns
        // print nothing.
        StringBuilder s = new StringBuilder();
        s.Append("delete from _cell where exists (");
        s.Append(" select * from _rowheight as r where r.height = 0 and r.r1 <= _cell.r1 and _cell.r2 <= r.r2 and _cell.sh=r.sh )");
        string updateSql = s.ToString();
        Database.ExecSql(ref updateSql);

        s.Length = 0;
        s.Append("delete from _cell where exists ( ");
        s.Append(" select * from _colwidth as c where c.width =0 and c.c1 <=_cell.c1 and _cell.c2 <= c.c2 and _cell.sh = c.sh )");
        updateSql = s.ToString();
        Database.ExecSql(ref updateSql);

        // Deletes cells lying wholly inside a merged cell of the same sheet but not starting at
        // its top-left corner. The sh_r1_c1 string serves as a single key for the match. Example:
        // a merged cell covering rows 1..3 and columns 1..2 removes the cells at (1,2), (2,1) and
        // (3,2) but keeps itself at (1,1).
        s.Length = 0;
        s.Append(" delete from _cell where sh || '_' || r1 || '_' || c1 in ( ");
        s.Append(" select sh || '_' || r1 || '_' || c1 from ( ");
        s.Append(" select cell2.* from _cell as cell1,_cell as cell2 where cell1.merged =1 and cell1.sh = cell2.sh and ");
        s.Append(" ((cell1.r1<=cell2.r1 and cell2.r2<=cell1.r2 and cell1.c1< cell2.c1 and cell2.c2<=cell1.c2) ");
        s.Append(" or (cell1.r1< cell2.r1 and cell2.r2<=cell1.r2 and cell1.c1<=cell2.c1 and cell2.c2<=cell1.c2)) ");
        s.Append("  ) as del ");
        s.Append(" ) ");
        updateSql = s.ToString();
        Database.ExecSql(ref updateSql);

        //把邊框和背景顏色用單元格集合的方式記錄,以提高查詢效率
        s.Length = 0;
        // Copies borders and bgColor from style onto each styled cell, so later filters read them
        // from _cell without a join.
        s.Append(" update _cell set ");
        s.Append(" borders =(select borders from style as x1 where _cell.styleId = x1.Id) ");
        s.Append(" ,bgColor = (select bgColor from style as x1 where _cell.styleId = x1.Id) ");
        s.Append(" where styleId not null ");
        updateSql = s.ToString();
        Database.ExecSql(ref updateSql);

        s.Length = 0;
        // On sheets whose zero flag is 0, a cell whose value is '0' loses both value and text when
        // its text is present and is not '0' itself.
        s.Append(" update _cell set v = null,txt =null ");
        s.Append(" where v = '0' and txt <> '0'");
        s.Append(" and exists (select * from _sheet as sh where sh.zero = 0 and sh.sh = _cell.sh) ");
        updateSql = s.ToString();
        Database.ExecSql(ref updateSql);


        s.Length = 0;
        // Cells left with no text, no borders, no background color (null or 0) and no print
        // expression are dropped. After that, any sheet with no cell left is removed from _sheet.
        s.Append(" delete from _cell where txt is null and borders is null and (bgColor is null or bgColor = 0) and printExp is null ");
        updateSql = s.ToString();
        Database.ExecSql(ref updateSql);

        s.Length = 0;
        s.Append(" delete from _sheet where sh not in (select sh from _cell) ");
        updateSql = s.ToString();
        Database.ExecSql(ref updateSql);


        return true;
    }
    //註列列印
    private bool setNotePrint()
    {
        string csNotePrint;
        int sh, r1, c1;
        CLDBCommon.cESParams lp = new CLDBCommon.cESParams();
        // Each propType 1 row is a note-print entry at a single cell. Its expression in propValue1
        // becomes the printExp of the one-cell _cell at (sh, r1, c1).
        string s = "select * from _prop where propType = 1";
        using (IESRecordset rsNotePrint = Database.ExecQuery(s))
        {
            while (!rsNotePrint.eof)
            {
                csNotePrint = rsNotePrint.get_fieldsText("propValue1");
                sh = rsNotePrint.get_fieldsInt("sh");
                r1 = rsNotePrint.get_fieldsInt("r1");
                c1 = rsNotePrint.get_fieldsInt("c1");

                s = "insert or ignore into _cell(sh,r1,c1,r2,c2,printExp)values(?,?,?,?,?,?)";
                lp.Clear();
                lp.SetInt(0, "", sh);
                lp.SetInt(1, "", r1);
                lp.SetInt(2, "", c1);
                lp.SetInt(3, "", r1);
                lp.SetInt(4, "", c1);
                lp.SetText(5, "", csNotePrint);
                Database.ExecSql(ref s, lp);

                // insert or ignore skips the row when it would break a uniqueness rule on _cell.
                // An affectedRows of 0 then means a cell already exists there, so its printExp is
                // overwritten instead.
                if (Database.affectedRows == 0)
                {
                    s = "update _cell set printExp = ? where sh = ? and r1 = ? and c1 = ? ";
                    lp.Clear();
                    lp.SetText(0, "", csNotePrint);
                    lp.SetInt(1, "", sh);
                    lp.SetInt(2, "", r1);
                    lp.SetInt(3, "", c1);
                    Database.ExecSql(ref s, lp);
                }
                rsNotePrint.MoveNext();
            }

            //註列列印:原始數據bottom大於最後一個單元格
            s = " select p.sh,p.r2 from _prop p,_cell c where p.propName = ? and p.sh=c.sh group by p.sh,p.r2,c.sh having p.r2 > max(c.r2) ";
            // Finds sheets whose Bottom property ends below their last cell row and inserts an
            // empty one-cell marker at (Bottom.r2, column 1), so that setPageSize's max(r2)
            // reaches that row. Example: Bottom r2 = 60 with cells ending at row 45 adds a cell at
            // row 60.
            lp.Clear();
            lp.SetText(0,"",ESPrinterMain.gaPropName[(int)propName.Bottom]);
            using(IESRecordset rsBottom = Database.ExecQuery(s,lp))
            {
                while (!rsBottom.eof)
                {
                    sh = rsBottom.get_fieldsInt(0);
                    int r = rsBottom.get_fieldsInt(1);
                    int c = 1;

                    s = " insert or ignore into _cell(sh,r1,c1,r2,c2)values(?,?,?,?,?) ";
                    lp.Clear();
                    lp.SetInt(0, "", sh);
                    lp.SetInt(1, "", r);
                    lp.SetInt(2, "", c);
                    lp.SetInt(3, "", r);
                    lp.SetInt(4, "", c);
                    Database.ExecSql(ref s, lp);

                    rsBottom.MoveNext();
                }	
            }		
            return true;
        }
    }



    //檢查
    private bool setPageSize()
    {
        // If no sheet is left after pruning, an exception with a resource message is raised.
        string s = " select sh from _sheet ";
        using (IESRecordset rsSheet = Database.ExecQuery(s))
        {
            if (rsSheet.eof)
            {
                throw (new Exception(ResourceExternal.Name(22610)));
            }
        }
        // Each sheet's extents become the largest r2 and c2 among its cells.
        s = " update _sheet set r2 = (select max(_cell.r2) from _cell where _cell.sh = _sheet.sh group by _cell.sh), ";
        s += " c2=  (select max(_cell.c2) from _cell where _cell.sh=  _sheet.sh group by _cell.sh) ";
        Database.ExecSql(ref s); 

        //包含圖形
        s = " update _sheet set r2 = (select max(_shape.bottomrightcellrow) from _shape where _shape.sheet = _sheet.sh group by _shape.sheet) ";
        // r2 grows to the largest shape bottom row when that is larger. For a sheet without shapes
        // the subquery is null, so the where test fails and r2 is kept.
        s += " where r2 < (select max(_shape.bottomrightcellrow) from _shape where _shape.sheet = _sheet.sh group by _shape.sheet) ";
        Database.ExecSql(ref s);

        //一定要列印至有圖形之最右欄位
        s = " update _sheet set c2 = (select max(_shape.topleftcellcol) from _shape where _shape.sheet = _sheet.sh group by _shape.sheet) ";
        // c2 is compared with the top-left column of each shape, not its bottom-right column.
        s += " where c2 < (select max(_shape.topleftcellcol) from _shape where _shape.sheet = _sheet.sh group by _shape.sheet) ";
        Database.ExecSql(ref s);
        return true;
    }
    //Set RowCol
    private bool setRowCol()
    {
        string s;
        int nSheet, sheetRow2, sheetCol2, topSide, leftSide;
        int nRow = 0;
        int nCol = 0;
        double rowHeight = 0, colWidth = 0;
        IESRecordset rsPrintArea;

        CLDBCommon.cESParams lp = new CLDBCommon.cESParams();

        // For each sheet, _row gets rows 1..r2 at the sheet's standard height and _col gets
        // columns 1..c2 at its standard width. The explicit sizes are applied afterwards.
        s = "select * from _sheet ";
        using(IESRecordset rsSheet = Database.ExecQuery(s))
        {
            while (!rsSheet.eof)
            {
                nSheet = rsSheet.get_fieldsInt("sh");
                sheetRow2 = rsSheet.get_fieldsInt("r2");
                sheetCol2 = rsSheet.get_fieldsInt("c2");
                rowHeight = rsSheet.get_fieldsDouble("stdHeight");
                colWidth = rsSheet.get_fieldsDouble("stdWidth");

                s = "select * from _prop where sh = ? and propName = ? ";
                lp.Clear();
                lp.SetInt(0, "", nSheet);
                lp.SetText(1, "", ESPrinterMain.gaPropName[(int)propName.PrintArea]);
                using(rsPrintArea = Database.ExecQuery(s, lp))
                {
                    // Only the print area's first column is used from here. A sheet without
                    // PrintArea uses 0, so no column is hidden.
                    if (!rsPrintArea.eof)
                    {
                        topSide = rsPrintArea.get_fieldsInt("r1");
                        leftSide = rsPrintArea.get_fieldsInt("c1");
                    }
                    else
                    {
                        topSide = 0;
                        leftSide = 0;
                    }
                }

                for (nRow = 1; nRow <= sheetRow2; nRow++)
                {
                    //設定空白Row的高度
                    s = " insert into _row (r,sh,height)values(?,?,?)";
                    lp.Clear();
                    lp.SetInt(0, "", nRow);
                    lp.SetInt(1, "", nSheet);
                    lp.SetDouble(2, "", rowHeight);
                    Database.ExecSql(ref s, lp);
                }

                for (nCol = 1; nCol <= sheetCol2; nCol++)
                {
                    double wid;
                    // Columns left of the print area's first column get width 0. Example:
                    // PrintArea c1 = 3 makes columns 1 and 2 zero wide.
                    if (nCol < leftSide)
                    {
                        wid = 0;
                    }
                    else
                    {
                        wid = colWidth;
                    }
                    s = " insert into _col(c,sh,width)values(?,?,?) ";
                    lp.Clear();
                    lp.SetInt(0, "", nCol);
                    lp.SetInt(1, "", nSheet);
                    lp.SetDouble(2, "", wid);
                    Database.ExecSql(ref s, lp);
                }
                rsSheet.MoveNext();
            }
        }

        //設定Row的高度
        s = " update _row set height=(select r.height from _RowHeight as r where _row.sh=r.sh and r.r1<=_row.r and _row.r<=r.r2) ";
        // Explicit row heights from _RowHeight replace the standard height, but only for rows
        // whose height is still above 0.
        s += " where height>0 and exists ( select * from _RowHeight as r where _row.sh=r.sh and r.r1<=_row.r and _row.r<=r.r2) ";
        Database.ExecSql(ref s);
        //設定Col的寬度
        s = "update _col ";
        s += " set width=(select c.width from _ColWidth as c where _col.sh=c.sh and c.c1<=_col.c and _col.c<=c.c2)";
        // The width > 0 condition keeps the columns zeroed for lying left of the print area at 0,
        // even when _ColWidth lists a width for them.
        s += "   where width>0 and exists ( select * from _ColWidth as c where _col.sh=c.sh and c.c1<=_col.c and _col.c<=c.c2)";
        Database.ExecSql(ref s);
        //建立Col的左長度
        s = "update _col set left = (select p.propValue1+ifnull(sum(width), 0) from _col c,_prop p where c.sh=p.sh and p.propName='" + ESPrinterMain.gaPropName[(int)propName.Left] + "' and c.sh = _col.sh and c.c < _col.c)";
        // Each column's left is the sheet's Left propValue1 plus the widths of all earlier
        // columns. Example: Left 20 and widths 50, 60 give lefts 20, 70 and 130. For column 1 the
        // join finds no earlier column, so the aggregate row has a null propValue1 and left ends
        // up null; the next statement repairs that.
        Database.ExecSql(ref s);

        s = "update _col set left = (select p.propValue1 from _prop p where _col.sh=p.sh and p.propName='" + ESPrinterMain.gaPropName[(int)propName.Left] + "' and _col.c=1)";
        s += " where c=1 ";
        // Column 1 gets the Left value on its own.
        Database.ExecSql(ref s);
        //設定報表抬頭
        s = "update _row set section=" + (int)esPageSection.ReportHeader + " where r<(select r1 from _prop p where p.propName='" + ESPrinterMain.gaPropName[(int)propName.Top] + "' and p.sh=_row.sh)";
        // Rows above the Top property's r1 become ReportHeader. When there is no Top row the
        // subquery is null and no row changes.
        Database.ExecSql(ref s);

        //設定頁首
        s = "update _row set section= " + (int)esPageSection.PageHeader;
        // Rows from Top.r1 to Top.r2 become PageHeader, which setPageStaticOnce repeats on every
        // page.
        s += " where r>=(select r1 from _prop p where p.propName='" + ESPrinterMain.gaPropName[(int)propName.Top] + "' and p.sh=_row.sh) ";
        s += "   and r<=(select r2 from _prop p where p.propName='" + ESPrinterMain.gaPropName[(int)propName.Top] + "' and p.sh=_row.sh) ";
        Database.ExecSql(ref s);

        //設定報表頁腳
        s = "update _row set section=" + (int)esPageSection.ReportFooter;
        // Rows below Bottom.r2 become ReportFooter and appear once, after the content.
        s += " where r>(select r2 from _prop p where p.propName='" + ESPrinterMain.gaPropName[(int)propName.Bottom] + "' and p.sh=_row.sh) ";
        Database.ExecSql(ref s);

        // Rows from Bottom.r1 to Bottom.r2 become PageFooter and are repeated on every page. Rows
        // matched by none of these four updates keep the section they were inserted with, and
        // paging lays out the Content rows as the body.
        s = "update _row set section=" + (int)esPageSection.PageFooter;
        s += " where r>=(select r1 from _prop p where p.propName='" + ESPrinterMain.gaPropName[(int)propName.Bottom] + "' and p.sh=_row.sh) ";
        s += "   and r<=(select r2 from _prop p where p.propName='" + ESPrinterMain.gaPropName[(int)propName.Bottom] + "' and p.sh=_row.sh) ";
        Database.ExecSql(ref s);

        return true;
    }
    private bool setPageStatic()
    {
        int pageRow = 0;
        int nSheet;
        bool zoomAdjust = false;
        double top = 0;
        double bottom = 0;
        double left = 0;
        double right = 0;

        Dictionary<string, string> spSheet;
        bool lineArt;
        bool pageZoomAdjust;
        bool pageFullAdjust;
        int zoom = 0;
        string pagesTall = "";
        string pagesWide = "";
        string sqlPageBreak = "";

        // Each sheet is paged in turn. pageRow carries the page number across sheets, so the pages
        // of sheet 2 continue after those of sheet 1.
        sqlPageBreak = " select sh from _sheet ";
        using (IESRecordset rsSheet = Database.ExecQuery(sqlPageBreak))
        {
            if (rsSheet.eof)
            {
                throw (new Exception(ResourceExternal.Name(22610)));
            }

            while (!rsSheet.eof)
            {
                // zoomAdjust is set true for every sheet, so setPageStaticOnce always reserves
                // header and footer space and lays out the content rows.
                zoomAdjust = true;
                nSheet = rsSheet.get_fieldsInt(0);
                spSheet = ESPrinterMain.ghSheets[nSheet];
                // TopMargin, BottomMargin, Left and RightMargin are read without a ContainsKey
                // test. Every sheet that still has cells needs all four entries, or a
                // KeyNotFoundException ends the run.
                top = double.Parse(spSheet[ESPrinterMain.gaPropName[(int)propName.TopMargin]]);
                bottom = double.Parse(spSheet[ESPrinterMain.gaPropName[(int)propName.BottomMargin]]);
                pageZoomAdjust = false;
                if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.PageZoomAdjust]))
                {
                    if (spSheet[ESPrinterMain.gaPropName[(int)propName.PageZoomAdjust]] == "1")
                    {
                        pageZoomAdjust = true;
                    }
                }
                pageFullAdjust = false;
                if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.PageFullAdjust]))
                {
                    if (spSheet[ESPrinterMain.gaPropName[(int)propName.PageFullAdjust]] == "1")
                    {
                        pageFullAdjust = true;
                    }
                }
                // lineArt is true when both the Bottom and OverPrint entries exist and OverPrint
                // is not empty; it enables the filler rows added by handleFullAdjust.
                lineArt = false;
                if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.Bottom]) && spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.OverPrint]))
                {
                    if (spSheet[ESPrinterMain.gaPropName[(int)propName.OverPrint]] != "")
                    {
                        lineArt = true;
                    }
                }
                if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.Zoom]))
                {
                    zoom = int.Parse(spSheet[ESPrinterMain.gaPropName[(int)propName.Zoom]]);
                }
                left = double.Parse(spSheet[ESPrinterMain.gaPropName[(int)propName.Left]]);
                right = double.Parse(spSheet[ESPrinterMain.gaPropName[(int)propName.RightMargin]]);

                // A zoom of 0 means fit to pages. FitToPagesTall and FitToPagesWide give page
                // counts, and a missing or non-numeric value counts as 0, meaning no limit in that
                // direction. The computed zoom is written back into the sheet's dictionary.
                if (zoom == 0)
                {
                    if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.FitToPagesTall]))
                    {
                        pagesTall = spSheet[ESPrinterMain.gaPropName[(int)propName.FitToPagesTall]];
                    }
                    if (spSheet.ContainsKey(ESPrinterMain.gaPropName[(int)propName.FitToPagesWide]))
                    {
                        pagesWide = spSheet[ESPrinterMain.gaPropName[(int)propName.FitToPagesWide]];
                    }
                    if (!Pubfunc.isNumeric(pagesWide))
                    {
                        pagesWide = "0";
                    }
                    if (!Pubfunc.isNumeric(pagesTall))
                    {
                        pagesTall = "0";
                    }
                    zoom = GetZoom(nSheet, int.Parse(pagesWide), int.Parse(pagesTall), top, bottom, left, right);
                    spSheet[ESPrinterMain.gaPropName[(int)propName.Zoom]] = zoom.ToString();
                }

                // Each call lays out one page. It returns true while a height or forced break
                // leaves content for another page.
                while (setPageStaticOnce(nSheet, ref pageRow, zoomAdjust, top, bottom, lineArt, pageZoomAdjust, pageFullAdjust, zoom))
                {
                    ;
                }
                rsSheet.MoveNext();
            }
        }

        // Shapes are placed only after all sheets are paged, because placement looks up in __row
        // the page of each shape's rows.
        setShapeInPage();
        book.PagesNum = pageRow;
        return true;
    }

    //縮放比例
    private int GetZoom(int nSheet, int pagesWide, int pagesTall, double top, double bottom, double left, double right)
    {
        int zoomWidth, zoomHeight;
        double pageHeight, pageWidth, sheetWidth;
        double sheetHeight = 0;
        // The printable area is the page size in points minus the margins. The zoom stays within
        // 10..100, and a direction whose page count is 0 stays at 100.
        pageHeight = GetPageHeight(nSheet) - top - bottom;
        pageWidth = GetPageWidth(nSheet) - left - right;
        zoomWidth = 100;
        zoomHeight = 100;
        string s;
        if (pagesWide != 0)
        {
            // For width, the zoom is 100 if the columns fit across pagesWide pages at full size;
            // otherwise the ratio is truncated to a whole percent. Example: printable width 500,
            // pagesWide 1 and a column total of 800 give 62.
            s = "select sum(width) from _col where sh = " + nSheet;
            using (IESRecordset rsCol = Database.ExecQuery(s))
            {
                sheetWidth = rsCol.get_fieldsDouble(0);
            }
            if (sheetWidth != 0)
            {
                if (pageWidth * pagesWide > sheetWidth)
                {
                    zoomWidth = 100;
                }
                else
                {
                    zoomWidth = (int)(pageWidth * pagesWide / sheetWidth * 100);
                    if (zoomWidth < 10)
                    {
                        zoomWidth = 10;
                    }
                }
            }
        }
        if (pagesTall != 0)
        {
            // For height, the report header, content and report footer count once, but the page
            // header and footer count once per page, because they repeat on each of the pagesTall
            // pages. Example: body 1500, header plus footer 100, pagesTall 2 and printable height
            // 700 give 1700 in total, and 1400/1700 gives 82.
            s = string.Format("select sum(height) from _row where sh = '{0}' and (section in ('{1}','{2}','{3}'))",
                nSheet, (int)esPageSection.ReportHeader, (int)esPageSection.Content, (int)esPageSection.ReportFooter);
            using (IESRecordset rsRow = Database.ExecQuery(s))
            {
                sheetHeight = rsRow.get_fieldsDouble(0);
            }
            s = "select sum(height) from _row where sh=" + nSheet + " and (section in(" + (int)esPageSection.PageHeader + "," + (int)esPageSection.PageFooter + "))";
            using (IESRecordset rsRow = Database.ExecQuery(s))
            {
                sheetHeight += rsRow.get_fieldsDouble(0) * pagesTall;
            }
            if (sheetHeight != 0)
            {
                if (pageHeight * pagesTall > sheetHeight)
                {
                    zoomHeight = 100;
                }
                else
                {
                    zoomHeight = (int)(pageHeight * pagesTall / sheetHeight * 100);
                    if (zoomHeight < 10)
                    {
                        zoomHeight = 10;
                    }
                }
            }
        }
        // The smaller of the two percentages wins, so both limits are met.
        if (zoomHeight <= zoomWidth)
        {
            return zoomHeight;
        }
        return zoomWidth;
    }

    //Create the page
    private bool setPageStaticOnce(int nSheet, ref int nPage, bool zoomAdjust, double top, double bottom, bool lineArt, bool pageZoomAdjust, bool pageFullAdjust, int zoom)
    {
        string s = "";
        double rHeight = 0;
        int nTotalRows;
        CLDBCommon.cESParams lp = new CLDBCommon.cESParams();

        // nPage is the global page number. It is raised before anything is placed, and the
        // caller's counter sees the increase through ref.
        nPage = nPage + 1;		//初始化
        popupMsg(ResourceExternal.ErrMsg(22611, nPage.ToString()));
        // The count of __row rows from before this page is stored in every new row's rInPage, so
        // setCellInPage can turn id - rInPage into a position within the page.
        using(IESRecordset rsRow = Database.ExecQuery("select count(*) from __row"))
        {
            nTotalRows = rsRow.get_fieldsInt(0);
        }
        // nPage counts across all sheets; nSheetPage is the page within this sheet, one more than
        // the sheet's pages already in __row.
        int nSheetPage;
        lp.SetInt(0, "", nSheet);
        using(IESRecordset rsRow = Database.ExecQuery("select count(distinct p) + 1 from __row where sh = ?", lp))
        {
            nSheetPage = rsRow.get_fieldsInt(0);
        }
        // "1000000" stands for "no forced break": no row number reaches it, so only the height
        // test can end the page. HPageBreaks is a comma list of the sheet's rows indexed by the
        // page within the sheet.
        string breakRowStr = "1000000";
        if (ESPrinterMain.ghSheets[nSheet].ContainsKey("HPageBreaks"))
	    {
		    breakRowStr = ESPrinterMain.ghSheets[nSheet]["HPageBreaks"];
            string[] breaks = breakRowStr.Split(',');
            if (nSheetPage - 1 < breaks.Length)
            {
                breakRowStr = breaks[nSheetPage - 1];
            }
            else
            {
                breakRowStr = "1000000";
            }
	    }

        // The page height is scaled up by 100/zoom so that unscaled row heights can be compared
        // with it; the margins are subtracted unscaled. Example: page height 842, zoom 50 and
        // margins of 36 and 36 give 1684 - 72 = 1612. A negative result stops paging this sheet.
        rHeight = GetPageHeight(nSheet) * 100.0 / zoom - top - bottom;
        if (rHeight < 0)
        {
            return false;
        }
        // Space for the repeating page header and footer is reserved on every page, and space for
        // the report header too on the sheet's first page.
        if (zoomAdjust)
        {
            lp.Clear();
            if (nSheetPage == 1)
            {
                s = "select sum(height) from _row where sh = ? and (section in (?,?,?))";
                lp.SetInt(0, "", nSheet);
                
                lp.SetInt(1, "", (int)esPageSection.ReportHeader);
                lp.SetInt(2, "", (int)esPageSection.PageHeader);
                lp.SetInt(3, "", (int)esPageSection.PageFooter);
            }
            else
            {
                s = "select sum(height) from _row where sh = ? and (section in (?,?))";
                lp.SetInt(0, "", nSheet);
                lp.SetInt(1, "", (int)esPageSection.PageHeader);
                lp.SetInt(2, "", (int)esPageSection.PageFooter);
            }
            using(IESRecordset rsRow = Database.ExecQuery(s, lp))
            {
                rHeight = rHeight - rsRow.get_fieldsDouble(0);
            }
        }

        // Report header rows go only onto the sheet's first page.
        if (nSheetPage == 1)
        {
            lp.Clear();
            s = " insert into __row(p,r,sh,height,rInPage)select ?,r,sh,height,? from _row where sh = ? and section = ?";
            lp.SetInt(0, "", nPage);
            lp.SetInt(1, "", nTotalRows);
            lp.SetInt(2, "", nSheet);
            lp.SetInt(3, "", (int)esPageSection.ReportHeader);
            Database.ExecSql(ref s, lp);
        }

        int nBreakRow = 0;

        if (zoomAdjust)
        {
            // Page header rows are inserted before the content, so their __row ids, and therefore
            // their positions, come first.
            lp.Clear();
            s = " insert into __row(p,r,sh,height,rInPage)select ?,r,sh,height,? from _row where sh= ? and section = ? ";
            lp.SetInt(0, "", nPage);
            lp.SetInt(1, "", nTotalRows);
            lp.SetInt(2, "", nSheet);
            lp.SetInt(3, "", (int)esPageSection.PageHeader);
            Database.ExecSql(ref s, lp);
            lp.Clear();
            // _height becomes the running total of unplaced content heights up to each row.
            // Example: unplaced rows of height 20, 20 and 30 get 20, 40 and 70; with an rHeight of
            // 50, the third row breaks the page.
            s = "update _row set _height =(select ifnull(sum(height),0) from _row r where r._p is null and r.sh = _row.sh and r.r <= _row.r and r.section = ?)";
            s += " where _p is null and sh = ? and section = ? ";
            lp.SetInt(0, "", (int)esPageSection.Content);
            lp.SetInt(1, "", nSheet);
            lp.SetInt(2, "", (int)esPageSection.Content);
            Database.ExecSql(ref s,lp);
            lp.Clear();
            s = " insert into __row(p,r,sh,height,rInPage)select ?,r,sh,height,? from _row where _p is null and sh = ? and section = ? ";
            lp.SetInt(0, "", nPage);
            lp.SetInt(1, "", nTotalRows);
            lp.SetInt(2, "", nSheet);
            lp.SetInt(3, "", (int)esPageSection.Content);
            CLDBCommon.cESParams lpBreak = new CLDBCommon.cESParams();
            lpBreak.SetText(0, "", breakRowStr);
            // Finds the first content row not yet placed that either pushes the running height
            // past rHeight or reaches the forced break row. That row opens the next page, so only
            // rows before it (r < nBreakRow) are copied to this page. If no such row exists,
            // nBreakRow stays 0, which means all remaining content fits on this page.
            using(IESRecordset rsRow = Database.ExecQuery("select * from _row where sh = '"+nSheet+"' and _p is null and section = "+(int)esPageSection.Content
                +" and ( _height > "+rHeight+" or r >= ? )limit 1 ", lpBreak))
            {
                if (!rsRow.eof)
                {
                    nBreakRow = rsRow.get_fieldsInt("r");
                    // The insert text is extended only when a break row was found, and parameter 4
                    // is added to the same list, so the r < ? condition and its value always come
                    // together.
                    s += " and r < ? ";
                    lp.SetInt(4, "", nBreakRow);
                }
                Database.ExecSql(ref s, lp);
            }
            // With lineArt set and PageZoomAdjust "1", filler space is added before the page
            // footer. It also reserves report footer space when PageFullAdjust is on and no break
            // row was found, that is, on the sheet's last content page.
            if (lineArt)
            {
                if (pageZoomAdjust)
                {
                    handleFullAdjust(nSheet,nPage,rHeight,nTotalRows,((pageFullAdjust)&&(nBreakRow==0)),esPageSection.PageFooter);
                }
            }
            // Page footer rows follow the content and any filler row, so they close the page.
            lp.Clear();
            s = " insert into __row(p,r,sh,height,rInPage)select ?,r,sh,height,? from _row where sh = ? and section = ? ";
            lp.SetInt(0, "", nPage);
            lp.SetInt(1, "", nTotalRows);
            lp.SetInt(2, "", nSheet);
            lp.SetInt(3, "", (int)esPageSection.PageFooter);
            Database.ExecSql(ref s, lp);
        }

        // No break row means the remaining content fit, so the report footer is tried on this same
        // page with the space that remains.
        if (nBreakRow == 0)
        {
            if (zoomAdjust)
            {
                // Content rows just placed still have _p null here, because _p is set further
                // down, so this sum is the content height of this page.
                lp.Clear();
                s = " select sum(height) from _row where sh = ? and section = ? and _p is null ";
                lp.SetInt(0, "", nSheet);
                lp.SetInt(1, "", (int)esPageSection.Content);
                using(IESRecordset rsRow = Database.ExecQuery(s,lp))
                {
                    rHeight = rHeight - rsRow.get_fieldsDouble(0);
                }
            }
            if (lineArt)
            {
                if (pageFullAdjust)
                {
                    // zoomAdjust is always true from setPageStatic, so this filler is added only
                    // when PageZoomAdjust is off. With it on, the filler was already placed before
                    // the page footer.
                    if (!(pageZoomAdjust) || !(zoomAdjust))
                    {
                        handleFullAdjust(nSheet, nPage, rHeight, nTotalRows, pageFullAdjust, esPageSection.ReportFooter);
                    }
                }
            }
            lp.Clear();
            // Report footer rows get the same running-height test as content, and rows from the
            // break row on are left unplaced.
            s = "update _row set _height = ( select ifnull(sum(height),0) from _row r where r._p is null and r.sh = ? and r.r <= _row.r and r.section = ?)";
            s += " where _p is null and sh = ? and section = ? ";
            lp.SetInt(0, "", nSheet);
            lp.SetInt(1, "", (int)esPageSection.ReportFooter);
            lp.SetInt(2, "", nSheet);
            lp.SetInt(3, "", (int)esPageSection.ReportFooter);
            Database.ExecSql(ref s,lp);
            lp.Clear();
            s = " insert into __row(p,r,sh,height,rInPage)select ?,r,sh,height,? from _row where _p is null and sh = ? and section = ?";
            lp.SetInt(0, "", nPage);
            lp.SetInt(1, "", nTotalRows);
            lp.SetInt(2, "", nSheet);
            lp.SetInt(3, "", (int)esPageSection.ReportFooter);
            CLDBCommon.cESParams lpBreak = new CLDBCommon.cESParams();
            lpBreak.SetText(0, "", breakRowStr);
            using(IESRecordset rsRow = Database.ExecQuery("select * from _row where _p is null and sh = '"+nSheet+"' and section = '"+(int)esPageSection.ReportFooter+"' and ( _height > '"+rHeight+"' or r >=?  ) limit 1", lpBreak))
            {
                if (!rsRow.eof)
                {
                    nBreakRow = rsRow.get_fieldsInt("r");
                    s = s + " and r < " + nBreakRow;
                }
            }
            Database.ExecSql(ref s, lp);
        }
        // The rows of this page get rInPage and top before cells are placed against them.
        if (!setCellInPage(nPage, top, nSheet))
        {
            return false;
        }
        lp.Clear();
        // Rows copied into __row are marked in _row with this page, so later calls treat them as
        // placed. Filler rows are matched too, because handleFullAdjust inserts them into both
        // tables.
        s = " update _row set _p = ? where _p is null and exists(select * from __row r where r.sh = _row.sh and r.r = _row.r) ";
        lp.SetInt(0, "", nPage);
        Database.ExecSql(ref s, lp);
        int page_r1 = 0;
        int page_r2 = 0;
        lp.Clear();
        // page_r1 is the lowest row number on this page. It is used below to find cells that begin
        // on an earlier page and reach into this one.
        s = "select min(r.r),max(r.r) from _row r where r._p = ? and r.sh = ?";
        lp.SetInt(0, "", nPage);
        lp.SetInt(1, "", nSheet);
        using(IESRecordset rsR_Page = Database.ExecQuery(s, lp))
        {
            if (!rsR_Page.eof)
            {
                page_r1 = rsR_Page.get_fieldsInt(0);
                page_r2 = rsR_Page.get_fieldsInt(1);
            }
        }

        lp.Clear();
        // Cells whose first row is on this page are placed at that row's top and their column's
        // left. Their height sums only this page's rows inside the cell's row range, so a cell
        // running past the page end is cut there. Their width sums the widths of columns c1..c2.
        s = "insert into __cell(p,sh,r,c,rInPage,v,txt,fId,merged,styleId,printExp,top,left,height,width)select ?,?,r.r,col.c,r.rInPage,c.v, ";
        s += " c.txt,c.fId,c.merged,c.styleId,c.printExp,r.top,col.left,(select sum(height) from __row h where h.p = ? and c.sh=h.sh and c.r1 <= h.r and h.r <= c.r2) ";
        s += " ,(select sum(width) from _col w where w.sh = ? and c.sh = w.sh and c.c1 <= w.c and w.c <= c.c2) ";
        s += " from _cell c ,__row r,_col col where c.sh = r.sh and c.r1 = r.r and r.p = ? and c.sh = col.sh and c.c1 = col.c and col.sh = ? ";
        lp.SetInt(0, "", nPage);
        lp.SetInt(1, "", nSheet);
        lp.SetInt(2, "", nPage);
        lp.SetInt(3, "", nSheet);
        lp.SetInt(4, "", nPage);
        lp.SetInt(5, "", nSheet);
        Database.ExecSql(ref s,lp);
        lp.Clear();
        // Cells that started on an earlier page but reach row page_r1 are repeated at the page's
        // first row with isCopy = 1. heightAll sums every row of the cell already in __row for
        // this sheet. insert or ignore skips rows that a uniqueness rule on __cell rejects.
        s = "insert or ignore into __cell (p,sh,r,c,rInPage,v,txt,fId,merged,styleId,printExp,top,left,height,width,isCopy,heightAll)select ?,?,r1.r,col.c,r1.rInPage,c.v,c.txt,";
        s += "c.fId,c.merged,c.styleId,c.printExp,r1.top,col.left,(select sum(height) from __row h where h.p = ? and c.sh = h.sh and c.r1 <= h.r and h.r<=c.r2),";
        s += " (select sum(width) from _col w where w.sh = ? and c.sh = w.sh and c.c1 <= w.c and w.c <= c.c2 ),";
        s += "1,(select sum(height) from __row h where h.sh = ? and c.sh = h.sh and c.r1 <= h.r and h.r <= c.r2) ";
        s += " from _cell c,__row r1,_col col where c.sh = r1.sh and c.r1 < ? and ? <=c.r2 and r1.r = ? ";
        s += " and c.sh = col.sh and c.c1 = col.c and col.sh = ? ";
        lp.SetInt(0, "", nPage);
        lp.SetInt(1, "", nSheet);
        lp.SetInt(2, "", nPage);
        lp.SetInt(3, "", nSheet);
        lp.SetInt(4, "", nSheet);
        lp.SetInt(5, "", page_r1);
        lp.SetInt(6, "", page_r1);
        lp.SetInt(7, "", page_r1);
        lp.SetInt(8, "", nSheet);
        Database.ExecSql(ref s,lp);
        int nRowsLeft = 0;
        lp.Clear();
        // Returns false when no content row is left or when no break was found. It returns true
        // only when a break row leaves content for another page.
        s = "select count(*) from _row where sh = ? and _p is null and section = ?";
        lp.SetInt(0, "", nSheet);
        lp.SetInt(1, "", (int)esPageSection.Content);
        using(IESRecordset rsRow = Database.ExecQuery(s, lp))
        {
            nRowsLeft = rsRow.get_fieldsInt(0);
        }
        if (nRowsLeft == 0)
        {
            return false;
        }
        // Page Break In.
        if (nBreakRow > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    private void handleFullAdjust(int nSheet,int nPage,double rHeight,int nTotalRows,bool bSheetEnd,esPageSection iSection)
    {
		string s = "";
        double fillHeight;
        CLDBCommon.cESParams lp = new CLDBCommon.cESParams();
        // Adds one filler row that takes up unused height on a page. fillHeight starts as the
        // space left for the body. For a page footer, the content already placed on this page is
        // subtracted.
        fillHeight = rHeight;
        if (iSection == esPageSection.PageFooter)
        {
            s = " select sum(r1.height) from __row r1,_row r0 where r1.sh = ? and r1.p = ? and r1.sh=r0.sh and r1.r = r0.r and r0.section = ? ";
            lp.SetInt(0, "", nSheet);
            lp.SetInt(1, "", nPage);
            lp.SetInt(2, "", (int)esPageSection.Content);
            using (IESRecordset rsRow = Database.ExecQuery(s, lp))
            {
                fillHeight -= rsRow.get_fieldsDouble(0);
            }
        }
        // At a sheet end, the report footer's total height is also subtracted. If that height is
        // 0, no filler is added at all.
        if (bSheetEnd)
        {
            lp.Clear();
            s = "select ifnull(sum(r0.height),0) from _row r0 where r0.sh = ? and section = ? ";
            lp.SetInt(0, "", nSheet);
            lp.SetInt(1, "", (int)esPageSection.ReportFooter);
            using (IESRecordset rsRow = Database.ExecQuery(s, lp))
            {
                if (rsRow.get_fieldsInt(0) == 0)
                {
                    return;
                }
                fillHeight = fillHeight - rsRow.get_fieldsInt(0);
            }
        }
        if (fillHeight <= 0)
        {
            return;
        }
        lp.Clear();
        // The filler's row number is the section's first row minus 0.01 times the page number, so
        // it sorts just before that section and differs on each page. Example: a footer starting
        // at row 50 on page 3 gives 49.97.
        s = " select r - 0.01 * ? from _row where sh = ? and section = ? limit 1 ";
        lp.SetInt(0, "", nPage);
        lp.SetInt(1, "", nSheet);
        lp.SetInt(2, "", (int)iSection);
        double fillRow;
        using (IESRecordset rsRow = Database.ExecQuery(s, lp))
        {
            fillRow = rsRow.get_fieldsDouble(0);
        }
        lp.Clear();
        // The filler goes into _row so that the _p marking in setPageStaticOnce finds it. It also
        // goes into __row with the page's rInPage base, so its position lands between the rows
        // inserted before and after it.
        s = " insert into _row(r,sh,height)values(?,?,?) ";
        lp.SetDouble(0, "", fillRow);
        lp.SetInt(1, "", nSheet);
        lp.SetDouble(2, "", fillHeight);
        Database.ExecSql(ref s,lp);	//新增一行到_row
        lp.Clear();
        s = "insert into __row ( p,r,sh,height,rInPage)values(?,?,?,?,?)";
        lp.SetInt(0, "", nPage);
        lp.SetDouble(1, "", fillRow);
        lp.SetInt(2, "", nSheet);
        lp.SetDouble(3, "", fillHeight);
        lp.SetInt(4, "", nTotalRows);
        Database.ExecSql(ref s,lp);	//新增一行到__row
    }
    private bool setCellInPage(int nPage,double nTop, int nSheet)
    {
        CLDBCommon.cESParams lp = new CLDBCommon.cESParams();
        // Turns rInPage into a 1-based position. Rows of this page hold the row count from before
        // the page, so ids 41..45 with 40 earlier rows become 1..5.
        string s = "update __row set rInPage = id - rInPage where p = ? and sh = ? ";
        lp.SetInt(0, "", nPage);
        lp.SetInt(1, "", nSheet);
        Database.ExecSql(ref s, lp);
        // The top of each row is the top margin plus the heights of the rows above it on the same
        // page. Example: a margin of 36 and rows of 20 and 30 give tops of 36, 56 and 86.
        s = "update __row set top = (select ? + ifnull(sum(height),0) from __row r where r.sh = ? and r.p = ? and r.rInPage <__row.rInPage)";
        s += " where __row.p = ? and __row.sh = ? ";
        lp.Clear();
        lp.SetDouble(0, "", nTop);
        lp.SetInt(1, "", nSheet);
        lp.SetInt(2, "", nPage);
        lp.SetInt(3, "", nPage);
        lp.SetInt(4, "", nSheet);
        Database.ExecSql(ref s,lp);
        return true;
    }

    //圖形跨頁處理
    private void setShapeInPage()
    {
        string s = "";
        int pTop, pBottom, lastRow;
        int hShape = 0;
        int hTopPart = 0;
        int hBottomPart = 0;
        double shapeWidth = 0;
        double shapeHeight = 0;
        double topPartHeight = 0;
        double bottomPartHeight = 0;
        double bottomPartTop = 0;
        CLDBCommon.cESParams lp = new CLDBCommon.cESParams();
        StringBuilder sb = new StringBuilder();
        // Shapes whose first and last rows fall on the same page are placed there, at row top plus
        // shape top and at column left plus shape left.
        sb.Append(" insert into __shape(page,top,left,width,height,zorder,handle,type) ");
        sb.Append(" select r1.p,r1.top + _shape.Top,_col.left + _shape.left,_shape.width,_shape.height,_shape.zorder,_shape.handle,_shape.type ");
        sb.Append(" from _shape,__row r1,__row r2,_col where ");
        sb.Append(" _shape.sheet = r1.sh and _shape.topleftcellrow = r1.r and ");
        sb.Append(" _shape.sheet = r2.sh and _shape.bottomrightcellrow = r2.r and ");
        sb.Append(" r1.p = r2.p and ");
        sb.Append(" _shape.sheet = _col.sh and _shape.topleftcellcol = _col.c ");
        s = sb.ToString();
        Database.ExecSql(ref s);

        //跨頁的圖形分割成兩部分
        sb.Length = 0;
        // Shapes whose first and last rows fall on different pages are read together with the page
        // and offsets of their first row.
        sb.Append(" SELECT _Shape.Sheet,_Shape.TopLeftCellRow,_Shape.TopLeftCellCol,_Shape.BottomRightCellRow,_Shape.Top as sTop,_Shape.Left as sLeft,_Shape.Width,_Shape.Height,_Shape.Zorder,_Shape.HANDLE , ");
        sb.Append(" r1.Top as rTop ,r1.p as pTop,r2.p as pBottom , ");
        sb.Append(" _col.left as cleft ");
        sb.Append(" FROM _Shape,__row r1,__row r2 ,_col WHERE  ");
        sb.Append(" _Shape.Sheet = r1.sh and _Shape.TopLeftCellRow = r1.r and ");
        sb.Append(" _Shape.Sheet = r2.sh and _Shape.BottomRightCellRow = r2.r and ");
        sb.Append(" r1.p <> r2.p and  ");
        sb.Append(" _Shape.Sheet = _col.sh and _Shape.TopLeftCellCol= _col.c ");
        s = sb.ToString();
        using (IESRecordset rsShape = Database.ExecQuery(s))
        {
            while (!rsShape.eof)
            {
                pTop = rsShape.get_fieldsInt("pTop");
                pBottom = rsShape.get_fieldsInt("pBottom");
                // Only a shape spanning two consecutive pages is split. A shape crossing more
                // pages is skipped and gets no __shape row.
                if (pTop + 1 != pBottom)
                {
                    rsShape.MoveNext();
                }
                else
                {
                    s = " select * from __row  where sh = ? and p = ? order by rInpage desc limit 1 ";
                    lp.Clear();
                    lp.SetInt(0, "", rsShape.get_fieldsInt("sheet"));
                    lp.SetInt(1, "", pTop);
                    using (IESRecordset rsLastRow = Database.ExecQuery(s, lp))
                    {
                        lastRow = rsLastRow.get_fieldsInt("r");
                        // The split happens only when the last row of the upper page lies strictly
                        // between the shape's first and last rows.
                        if (rsShape.get_fieldsInt("topleftcellrow") >= lastRow || lastRow >= rsShape.get_fieldsInt("bottomrightcellrow"))
                        {
                            rsShape.MoveNext();
                            continue;
                        }
                        shapeWidth = rsShape.get_fieldsDouble("Width");
                        shapeHeight = rsShape.get_fieldsDouble("Height");
                        // The upper part runs from the shape's top to the bottom of the upper
                        // page's last row. Example: a last row with top 700 and height 20, and a
                        // shape with top 650 and height 100, give an upper part 70 high and a
                        // lower part 30 high.
                        topPartHeight = rsLastRow.get_fieldsDouble("top") + rsLastRow.get_fieldsDouble("height") - (rsShape.get_fieldsDouble("sTop") + rsShape.get_fieldsDouble("rTop"));
                        bottomPartHeight = shapeHeight - topPartHeight;
                        bottomPartTop = rsLastRow.get_fieldsDouble("top");
                    }
                    hShape = rsShape.get_fieldsInt("Handle");
                    // Both parts are cut from the same source bitmap and come back as enhanced
                    // metafile handles.
                    hTopPart = ClipShapeImage(hShape, 0, 0, shapeWidth, topPartHeight, shapeWidth, shapeHeight);
                    hBottomPart = ClipShapeImage(hShape, 0, topPartHeight, shapeWidth, bottomPartHeight, shapeWidth, shapeHeight);
                    Image.FromHbitmap(new IntPtr(hShape)).Dispose();

                    // The split parts are inserted with type 1 and the metafile handles, while
                    // unsplit shapes copy _shape.type and _shape.handle.
                    s = " insert into __Shape(Page,Top,Left,Height,Width,Zorder,Handle,Type)values(?,?,?,?,?,?,?,?) ";
                    lp.Clear();
                    lp.SetInt(0, "", pTop);
                    lp.SetDouble(1, "", rsShape.get_fieldsDouble("sTop") + rsShape.get_fieldsDouble("rTop"));
                    lp.SetDouble(2, "", rsShape.get_fieldsDouble("sLeft") + rsShape.get_fieldsDouble("cLeft"));
                    lp.SetDouble(3, "", topPartHeight);
                    lp.SetDouble(4, "", shapeWidth);
                    lp.SetInt(5, "", rsShape.get_fieldsInt("Zorder"));
                    lp.SetInt(6, "", hTopPart);
                    lp.SetInt(7, "", 1);
                    Database.ExecSql(ref s, lp);

                    lp.Clear();
                    lp.SetInt(0, "", pBottom);
                    lp.SetDouble(1, "", bottomPartTop);
                    lp.SetDouble(2, "", rsShape.get_fieldsDouble("sLeft") + rsShape.get_fieldsDouble("cLeft"));
                    lp.SetDouble(3, "", bottomPartHeight);
                    lp.SetDouble(4, "", shapeWidth);
                    lp.SetInt(5, "", rsShape.get_fieldsInt("Zorder"));
                    lp.SetInt(6, "", hBottomPart);
                    lp.SetInt(7, "", 1);
                    Database.ExecSql(ref s, lp);
                    rsShape.MoveNext();
                }
            }
        }
    }

    //截取圖形的一部分
    private int ClipShapeImage(int hBitmap, double x, double y, double width, double height, double totalWidth, double totalHeight)
    {
        Bitmap bmp;
        // The requested region is given in shape units and mapped onto the bitmap by proportion.
        // Example: shape height 100, with y 70 and height 30, on a bitmap 400 px tall gives a
        // source band starting at pixel 280 and 120 px high.
        double rateHeight = height / totalHeight;
        double rateTop = y / totalHeight;
        double rateWidth = width / totalWidth;
        double rateLeft = x / totalWidth;
        // FromHbitmap makes a Bitmap copy of the GDI bitmap, so disposing that copy below leaves
        // the handle passed in untouched.
        bmp = Image.FromHbitmap(new IntPtr(hBitmap));
        RectangleF frame = new RectangleF(
            new PointF((float)(rateLeft * bmp.Width), (float)(rateTop * bmp.Height)),
            new SizeF((float)(rateWidth * bmp.Width), (float)(rateHeight * bmp.Height)));
        // The metafile is recorded against the screen's device context, and the frame part of the
        // bitmap is drawn into it.
        RectangleF part = new RectangleF(0, 0, frame.Width, frame.Height);
        Metafile mf;
        using (Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
        {
            IntPtr hdc = screen.GetHdc();
            mf = new Metafile(hdc, part, MetafileFrameUnit.Pixel);
            screen.ReleaseHdc(hdc);
        }
        using (Graphics g = Graphics.FromImage(mf))
        {
            // The frame region of the bitmap is drawn at full size into the metafile's bounds.
            g.DrawImage(bmp, part, frame, GraphicsUnit.Pixel);
        }
        bmp.Dispose();
        using (mf)
        {
            // GetHenhmetafile hands back a handle that stays usable after the Metafile is
            // disposed. It is returned as an int and stored in __shape.
            return mf.GetHenhmetafile().ToInt32();
        }
    }

    //增加屬性水印
    private bool setWaterMarking()
    {
        string strRepPrint,s;

        // Without any note-print entries, nothing is replaced.
        using (IESRecordset rs1 = Database.ExecQuery(" select count(*) from _prop where propType = 1 " ))
        {
            if (rs1.get_fieldsInt(0) == 0)
            {
                return true;
            }
        }

	    // Each page's cell at a note-print position gets the entry's displayValue, with
	    // [PageNumber] replaced by its page, [TotalPage] by the final page count and [PrintTime]
	    // by the current time in the current culture's format. This must run after setPageStatic
	    // has set PagesNum.
	    string replacePrint = "update __cell set txt = ( select ";
	    replacePrint += " replace(replace(replace(displayValue,'[PageNumber]',__cell.p),'[TotalPage]',"+book.PagesNum+"),'[PrintTime]','"+DateTime.Now.ToString()+"')";  
	    replacePrint += " from _prop p where p.propType = 1 and p.sh = __cell.sh and p.r1 = __cell.r and p.c1 = __cell.c) ";
	    replacePrint += " where exists(select * from _prop p where p.propType = 1 and p.sh = __cell.sh and p.r1 = __cell.r and p.c1 = __cell.c) ";
	    Database.ExecSql(ref replacePrint);
	    //---------合計表印上當葉-------------------------

        using(IESRecordset rs1 = Database.ExecQuery("select displayValue from _prop p where p.propType = 1 and displayValue like '%SumInPage(%' group by displayValue"))
        {
            Dictionary<int,string> doneFldIds = new Dictionary<int, string>();
            while (!rs1.eof)
            {
                // Only the first [SumInPage(n)] in each distinct text is parsed. The text after
                // the opening bracket up to the next ')' must be an integer, or int.Parse throws.
                strRepPrint = rs1.get_fieldsText(0);
                int pos = strRepPrint.IndexOf("[SumInPage(");
                if (pos != -1)
                {
                    strRepPrint = strRepPrint.Substring(pos + "[SumInPage(".Length);
                    pos = strRepPrint.IndexOf(")");
                    int fldId = int.Parse(strRepPrint.Substring(0, pos));
                    // Each field id is handled only once, even when several texts use it.
                    if (!doneFldIds.ContainsKey(fldId))
                    {
                        doneFldIds.Add(fldId, "");
                        string sumToken = "SumInPage("+fldId+")";
                        // The text is rebuilt from displayValue, so the other placeholders are
                        // replaced again. [SumInPage(n)] becomes the sum of v over field n's cells
                        // on the same sheet and page, with nulls counted as 0. Example: cells of
                        // field 12 on page 2 holding 5 and 7 turn "Total [SumInPage(12)]" into
                        // "Total 12".
                        s = " update __cell set txt = (select ";
                        s = s+" replace(replace(replace(replace(displayValue,'[PageNumber]',__cell.p),'[TotalPage]', "+book.PagesNum+"),'[PrintTime]','"+DateTime.Now.ToString()+"'),'[";
                        s += sumToken + "]', sum(ifnull(c.v,0)) )";
                        s = s+"      from _prop p,__cell c where p.propType=1 and displayValue like '%"+sumToken+"%' and p.sh=__cell.sh and p.r1=__cell.r and p.c1=__cell.c and c.fId='"+fldId+"' and c.sh=__cell.sh and c.p=__cell.p )";
                        s += " where exists (select * from _prop p where p.propType=1 and displayValue like '%" + sumToken + "%' and p.sh=__cell.sh and p.r1=__cell.r and p.c1=__cell.c )";
                        Database.ExecSql(ref s);
                    }
                }
                rs1.MoveNext();
            }
        }

        return true;
    }
}
