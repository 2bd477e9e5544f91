/*
 * Loads a print job described in XML into a local database and prepares the tables that hold it.
 * CreateDba must run first: it sets the shared accessor fDba that the SQL-running methods use, and
 * CreateTab then drops and recreates every table, so a rerun starts empty. Most Load_ methods walk
 * their XML nodes, set values into one cESParams object, and run one collected statement after the
 * loop. Several steps depend on earlier ones: Load_CellInTs needs _t, _f and style;
 * Load_SetCellValInTs and Load_CellInCs update the _cell rows it created; and
 * Load_delFldsNotInOverprintFlds reads the _prop rows written by Load_PrintProp. Cell values of
 * fields listed in FldsNotPrint are stored as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CLDBCommon;
using System.Xml;
using System.Drawing;

/// <summary>
/// All state is static, so one accessor and one FldsNotPrint value are shared by every caller in
/// the process.
/// </summary>
public static class LocalDB
{
    /// <summary>
    /// Set only by CreateDba. ExecMultiSql and the Load_ methods read it directly rather than
    /// through Database, so they skip the getter's check and need CreateDba to have run first.
    /// </summary>
    static IDBAccessor fDba;
    /// <summary>
    /// 本地数据库存取器
    /// </summary>
    public static IDBAccessor Database
    {
        get
        {
            // A null accessor means CreateDba has not run; the getter throws ArgumentNullException
            // instead of returning null.
            if (fDba == null)
            {
                throw new ArgumentNullException("The LocalDB has not been connected");
            }
            return fDba;
        }
    }

    /// <summary>
    /// 没打印，但已上传文件夹中的字段集合
    /// </summary>
    public static string FldsNotPrint = null;

    /// <summary>
    /// 创建本地数据库存取器
    /// </summary>
    /// <param name="db"></param>
    public static void CreateDba(string db = "_ESPrint")
    {
        cDBAccessorCreator vCreator = new cDBAccessorCreator();
        // Each call replaces the one static accessor for database db, default _ESPrint, so every
        // later call, including the Database property, uses the new one.
        fDba = vCreator.CreateAccessor_Local(db, null);
    }

    /// <summary>
    /// 执行多条SQL语句
    /// </summary>
    /// <param name="sql"></param>
    public static void ExecMultiSql(string sql)
    {
        // Null or empty input runs nothing.
        if (string.IsNullOrEmpty(sql))
        {
            return;
        }

        // The split is plain text on ';', so no statement may contain a semicolon inside a string
        // literal. The text after the last ';' is a piece too: "a; b;" gives "a", " b" and "", and
        // each one is passed to ExecSql.
        string[] sqlArr = sql.Split(';');

        for (int i = 0; i < sqlArr.Length; i++)
        {
            // Pieces run in input order, one ExecSql each, so a drop written before its create
            // runs first; the element is passed by ref, so ExecSql is allowed to change the array
            // slot.
            fDba.ExecSql(ref sqlArr[i]);
        }
    }

    /// <summary>
    /// 创建数据库中的数据表
    /// </summary>
    public static void CreateTab()
    {
        // The three batches cover separate tables and can run in any order; each table is dropped
        // just before it is created, so calling CreateTab wipes whatever was loaded before.
        CreateTab_X();
        CreateTab_S();
        CreateTab_P();
    }

    /// <summary>
    /// Builds one SQL text for the style, font, border, cell_all, __shape, watermarking and
    /// pageBreaks tables and hands it to ExecMultiSql, which runs it statement by statement.
    /// </summary>
    private static void CreateTab_X()
    {
        StringBuilder vSbd = new StringBuilder();
        //风格
        vSbd.Append(" drop table if exists style; ");
        // style.id is the number Load_Style takes from an xl element's id after its first two
        // characters; flds holds the comma list of field ids that Load_CellInTs matches against
        // _cell.fId.
        vSbd.Append(" create table style ( ");
        vSbd.Append(" id integer not null ");
        vSbd.Append(" ,fontId integer null ");
        vSbd.Append(" ,borders text null ");
        vSbd.Append(" ,bgColor integer null ");
        vSbd.Append(" ,txtColor integer null ");
        vSbd.Append(" ,autoWrap integer null ");
        vSbd.Append(" ,alignment integer null ");
        vSbd.Append(" ,lineAlignment integer null ");
        vSbd.Append(" ,flds text null ");
        vSbd.Append(" ,orientation integer null ");
        vSbd.Append(" ,indent integer null");
        vSbd.Append(" ,shrinkToFit integer null");
        vSbd.Append(" ,primary key (id) ");
        vSbd.Append(");");

        //字体选项
        vSbd.Append(" drop table if exists font; ");
        // fontId is the key that style.fontId points at; Load_Style copies font.color into
        // style.txtColor through it.
        vSbd.Append(" create table font ( ");
        vSbd.Append(" fontId integer not null ");
        vSbd.Append(" ,name text null ");
        vSbd.Append(" ,bold integer null ");
        vSbd.Append(" ,italic integer null");
        vSbd.Append(" ,size integer null");
        vSbd.Append(" ,strikeout integer null");
        vSbd.Append(" ,underline integer null");
        vSbd.Append(" ,weight integer null");
        vSbd.Append(" ,color integer null");
        vSbd.Append(" ,primary key (fontId) ");
        vSbd.Append(" ); ");

        //边框
        vSbd.Append(" drop table if exists border; ");
        // Rows come from Load_Border; style and compoundarray hold what
        // ESPrinterMain.LineStyleMapping returns for the border's style text.
        vSbd.Append(" create table border ( ");
        vSbd.Append(" borderId integer not null ");
        vSbd.Append(" ,style integer null ");
        vSbd.Append(" ,width integer null ");
        vSbd.Append(" ,color integer null ");
        vSbd.Append(" ,compoundarray integer null ");
        vSbd.Append(" ,primary key (borderId) ");
        vSbd.Append(");");

        //固定格子
        vSbd.Append(" drop table if exists cell_all; ");
        vSbd.Append(" create table cell_all( ");
        vSbd.Append(" id integer not null default 0 ");
        vSbd.Append(" ,p integer null ");
        vSbd.Append(" ,sh integer null ");
        vSbd.Append(" ,r integer null ");
        vSbd.Append(" ,c integer null ");
        vSbd.Append(" ,top real null default 0 ");
        vSbd.Append(" ,left real null default 0 ");
        vSbd.Append(" ,height real null default 0 ");
        vSbd.Append(" ,width real null default 0 ");
        vSbd.Append(" ,txt text null ");
        vSbd.Append(" ,styleId integer null ");
        vSbd.Append(" ,primary key(id autoincrement) ");
        vSbd.Append(");");

        //插入图片
        vSbd.Append("drop table if exists __Shape;");
        // This is __shape with two underscores; LoadShapeData writes the separate _Shape table
        // created in CreateTab_S.
        vSbd.Append("create table __shape(");
        vSbd.Append("id integer not null");
        vSbd.Append(",page integer null");
        vSbd.Append(",top real null default 0");
        vSbd.Append(",left real null default 0");
        vSbd.Append(",height real null default 0");
        vSbd.Append(",width real null default 0");
        vSbd.Append(",zorder long null default 1");
        vSbd.Append(",handle long null default 0");
        vSbd.Append(",type integer not null default 0");
        vSbd.Append(",primary key(id autoincrement)");
        vSbd.Append(");");

        //水印
        vSbd.Append("drop table if exists watermarking;");
        // Filled by Load_WaterMarking, one set of values per WaterMarking node, with id generated
        // by the database.
        vSbd.Append("create table watermarking(");
        vSbd.Append("id integer not null");
        vSbd.Append(",sheetId interger not null default 0");
        vSbd.Append(",type integer not null default 0");
        vSbd.Append(",content varchar(10) not null default ''");
        vSbd.Append(",fontname varchar(50) not null default ''");
        vSbd.Append(",fontsize integer not null default 0");
        vSbd.Append(",angle integer not null default 0");
        vSbd.Append(",fontcolor integer not null default 0");
        vSbd.Append(",opacity integer not null default 0");
        vSbd.Append(",position integer not null default 0");
        vSbd.Append(",image text null");
        vSbd.Append(",imgWidth integer not null default 0");
        vSbd.Append(",imgHeight integer not null default 0");
        vSbd.Append(",primary key(id autoincrement)");
        vSbd.Append(");");

        //手动分页
        vSbd.Append("drop table if exists pageBreaks; ");
        // Load_PageBreaks stores a sheet's HPageBreaks text here as given, without parsing it.
        vSbd.Append("create table pageBreaks( ");
        vSbd.Append("id integer not null ");
        vSbd.Append(",sheetId interger not null default 0 ");
        vSbd.Append(",hpageBreaks varchar(128) not null default ''");
        vSbd.Append(",primary key(id autoincrement)); ");

        ExecMultiSql(vSbd.ToString());
    }

    /// <summary>
    /// Creates the tables fed straight from the loaded XML: print properties, sheets, templates,
    /// fields, special row heights and column widths, cells and shapes, again dropping each one
    /// first.
    /// </summary>
    private static void CreateTab_S()
    {
        StringBuilder vSbd = new StringBuilder();
        //打印属性表
        vSbd.Append(" drop table if exists _prop; ");
        // The key (sh, propName) allows one row per property name per sheet; the MarginL to
        // MarginB rows and the copied rows that Load_PrintProp adds carry their own names.
        vSbd.Append(" create table _prop( ");
        vSbd.Append(" sh integer not null ");
        vSbd.Append(" ,propName text not null ");
        vSbd.Append(" ,propType integer not null ");
        vSbd.Append(" ,propValue1 text not null ");
        vSbd.Append(" ,propValue2 text null ");
        vSbd.Append(" ,displayValue text null ");
        vSbd.Append(" ,r1 integer null ");
        vSbd.Append(" ,r2 integer null ");
        vSbd.Append(" ,c1 integer null ");
        vSbd.Append(" ,c2 integer null ");
        vSbd.Append(" ,lmargin real null default 0 ");
        vSbd.Append(" ,tmargin real null default 0 ");
        vSbd.Append(" ,rmargin real null default 0 ");
        vSbd.Append(" ,bmargin real null default 0 ");
        vSbd.Append(" ,primary key(sh,propName) ");
        vSbd.Append(" );");

        //sheet信息表
        vSbd.Append(" drop table if exists _sheet; ");
        // r2 and c2 hold the last used row and column, which Load_Sheet derives from the start and
        // count attributes.
        vSbd.Append(" create table _sheet ( ");
        vSbd.Append(" sh integer not null ");
        vSbd.Append(" ,sheetId text null");
        vSbd.Append(" ,r1 integer null ");
        vSbd.Append(" ,c1 integer null ");
        vSbd.Append(" ,r2 integer null ");
        vSbd.Append(" ,c2 integer null ");
        vSbd.Append(" ,zero integer null ");
        vSbd.Append(" ,fontName text null ");
        vSbd.Append(" ,fontSize integer null ");
        vSbd.Append(" ,stdHeight real null default 0 ");
        vSbd.Append(" ,stdWidth real null default 0 ");
        vSbd.Append(" ,primary key(sh) ");
        vSbd.Append(" ); ");

        //模版表
        vSbd.Append(" drop table if exists _t; ");
        // style holds an esCaseStyle value that decides how Load_CellInTs lays out each field's
        // cells.
        vSbd.Append(" create table _t( ");
        vSbd.Append(" id integer not null ");
        vSbd.Append(" ,name text null ");
        vSbd.Append(" ,style integer null ");
        vSbd.Append(" ,sh integer null ");
        vSbd.Append(" ,r1 integer null ");
        vSbd.Append(" ,c1 integer null ");
        vSbd.Append(" ,r2 integer null ");
        vSbd.Append(" ,c2 integer null ");
        vSbd.Append(" ,primary key(id) ");
        vSbd.Append(" ); ");

        //字段表
        vSbd.Append(" drop table if exists _f; ");
        // tId links a field to its _t template; headerMark selects the cross-layout branch in
        // Load_CellInTs and Load_SetCellValInTs_Cross; r1 to c2 is the field's area on the sheet.
        vSbd.Append(" create table _f( ");
        vSbd.Append(" id integer not null ");
        vSbd.Append(" ,tId integer null ");
        vSbd.Append(" ,name integer null ");
        vSbd.Append(" ,headerMark integer null ");
        vSbd.Append(" ,r1 integer null ");
        vSbd.Append(" ,c1 integer null ");
        vSbd.Append(" ,r2 integer null ");
        vSbd.Append(" ,c2 integer null ");
        vSbd.Append(" ,baseType integer null ");
        vSbd.Append(" ,merge integer null ");
        vSbd.Append(" ,mergeDependFld integer null");
        vSbd.Append(" ,primary key (id) ");
        vSbd.Append(" ); ");

        //行高列宽变化
        vSbd.Append(" drop table if exists _rowheight; ");
        // Each row gives one height to rows r1 through r2 of sheet sh; the key rejects a second
        // row with the same sheet and range.
        vSbd.Append(" create table _rowHeight( ");
        vSbd.Append(" sh integer not null ");
        vSbd.Append(" ,r1 integer not null ");
        vSbd.Append(" ,r2 integer not null ");
        vSbd.Append(" ,height real not null ");
        vSbd.Append(" ,primary key(sh,r1,r2) ");
        vSbd.Append(" ); ");
        vSbd.Append("drop table if exists _colwidth;");
        vSbd.Append("create table _colWidth(");
        vSbd.Append("sh integer not null");
        vSbd.Append(",c1 integer not null");
        vSbd.Append(",c2 integer not null");
        vSbd.Append(",width real not null default 0");
        vSbd.Append(",primary key(sh,c1,c2)");
        vSbd.Append(");");

        //格子信息
        vSbd.Append(" drop table if exists _cell; ");
        // One row per printed cell or merged block, found by its top-left corner (sh, r1, c1).
        // merged is 1 when the block covers more than one cell, and fId is 0 for a static cell
        // with no field.
        vSbd.Append(" create table _cell ( ");
        vSbd.Append(" id integer not null default 0 ");
        vSbd.Append(" ,sh integer null ");
        vSbd.Append(" ,r1 integer null ");
        vSbd.Append(" ,c1 integer null ");
        vSbd.Append(" ,r2 integer null ");
        vSbd.Append(" ,c2 integer null ");
        vSbd.Append(" ,v text null ");
        vSbd.Append(" ,txt text null ");
        vSbd.Append(" ,fid integer null ");
        vSbd.Append(" ,merged integer not null default 0 ");
        vSbd.Append(" ,hidden integer not null default 0 ");
        vSbd.Append(" ,styleId integer null ");
        vSbd.Append(" ,borders text null ");
        vSbd.Append(" ,bgColor integer null ");
        vSbd.Append(" ,printExp text null ");
        vSbd.Append(" ,primary key (id autoincrement) ");
        vSbd.Append(" ); ");
        // With this unique index a plain insert of a second cell at the same sheet and top-left
        // corner fails, while the insert or ignore in Load_CellInCs skips such a cell.
        vSbd.Append(" create unique index XAK_cell ");
        vSbd.Append(" on _cell ");
        vSbd.Append(" ( ");
        vSbd.Append(" sh ");
        vSbd.Append(" ,r1 ");
        vSbd.Append(" ,c1 ");
        vSbd.Append(" ); ");
        vSbd.Append(" create index IE1_cell ");
        vSbd.Append(" on _cell ");
        vSbd.Append(" ( ");
        vSbd.Append(" sh ");
        vSbd.Append(" ,r1 ");
        vSbd.Append(" ,c1 ");
        vSbd.Append(" ,r2 ");
        vSbd.Append(" ,c2 ");
        vSbd.Append(" ,merged ");
        vSbd.Append(" ); ");

        //图片
        vSbd.Append(" drop table if exists _Shape; ");
        // Filled by LoadShapeData, which sets every column named in its insert, so the Sheet
        // default of 1 is not used there.
        vSbd.Append(" create table _Shape ( ");
        vSbd.Append(" id integer not null ");
        vSbd.Append(" ,Sheet long null default 1 ");
        vSbd.Append(" ,TopLeftCellRow long null default 0 ");
        vSbd.Append(" ,TopLeftCellCol long null default 0 ");
        vSbd.Append(" ,BottomRightCellRow long null default 0 ");
        vSbd.Append(" ,Top real null default 0 ");
        vSbd.Append(" ,Left real null default 0 ");
        vSbd.Append(" ,Width real null default 0 ");
        vSbd.Append(" ,Height real null default 0 ");
        vSbd.Append(" ,Zorder long null default 1 ");
        vSbd.Append(" ,handle long null default 0 ");
        vSbd.Append(" ,src text null");
        vSbd.Append(" ,type integer not null default 0 ");
        vSbd.Append(" ,primary key(id autoincrement) ");
        vSbd.Append(" ); ");

        ExecMultiSql(vSbd.ToString());
    }

    /// <summary>
    /// Creates the page-level tables: _row and _col for print rows and columns, and __row and
    /// __cell for rows and cells placed on pages. The load methods in this class do not write them,
    /// so they are empty after each CreateTab.
    /// </summary>
    private static void CreateTab_P()
    {
        StringBuilder vSbd = new StringBuilder();
        //打印行
        vSbd.Append(" drop table if exists _row; ");
        vSbd.Append(" create table _row ( ");
        vSbd.Append(" r integer not null ");
        vSbd.Append(" ,sh integer not null ");
        vSbd.Append(" ,height real null default 0 ");
        vSbd.Append(" ,break integer not null default 0 ");
        vSbd.Append(" ,section integer not null default 0 ");
        vSbd.Append(" ,_p integer null ");
        vSbd.Append(" ,_height real null default 0 ");
        vSbd.Append(" ,primary key(r,sh) ");
        vSbd.Append(" ); ");
        vSbd.Append(" create index XIE1_row ");
        vSbd.Append(" on _row ");
        vSbd.Append(" ( ");
        vSbd.Append(" _p ");
        vSbd.Append(" ,section ");
        vSbd.Append(" ); ");

        //打印列
        vSbd.Append(" drop table if exists _col; ");
        vSbd.Append(" create table _col ( ");
        vSbd.Append(" c integer not null ");
        vSbd.Append(" ,sh integer not null ");
        vSbd.Append(" ,left real null default 0 ");
        vSbd.Append(" ,width real null default 0 ");
        vSbd.Append(" ,break integer not null default 0 ");
        vSbd.Append(" ,primary key(c,sh) ");
        vSbd.Append(" ); ");

        //打印页中的打印行
        vSbd.Append(" drop table if exists __row; ");
        vSbd.Append(" create table __row ( ");
        vSbd.Append(" id integer not null default 0 ");
        vSbd.Append(" ,p integer not null ");
        vSbd.Append(" ,r integer null ");
        vSbd.Append(" ,sh integer null ");
        vSbd.Append(" ,height real null default 0 ");
        vSbd.Append(" ,top real null default 0 ");
        vSbd.Append(" ,rInPage integer null ");
        vSbd.Append(" ,primary key (id autoincrement) ");
        vSbd.Append(" ); ");

        //打印页中的格子
        vSbd.Append(" drop table if exists __cell; ");
        vSbd.Append(" create table __cell( ");
        vSbd.Append(" id integer not null default 0 ");
        vSbd.Append(" ,p integer not null ");
        vSbd.Append(" ,sh integer not null ");
        vSbd.Append(" ,r integer not null ");
        vSbd.Append(" ,c integer not null ");
        vSbd.Append(" ,rInPage integer null ");
        vSbd.Append(" ,v text null ");
        vSbd.Append(" ,txt text null ");
        vSbd.Append(" ,fId integer null ");
        vSbd.Append(" ,merged integer not null default 0 ");
        vSbd.Append(" ,hidden integer not null default 0 ");
        vSbd.Append(" ,styleId integer null ");
        vSbd.Append(" ,printExp text null ");
        vSbd.Append(" ,top real null default 0 ");
        vSbd.Append(" ,left real null default 0 ");
        vSbd.Append(" ,height real null default 0 ");
        vSbd.Append(" ,width real null default 0 ");
        vSbd.Append(" ,isCopy integer null ");
        vSbd.Append(" ,heightAll real null default 0 ");
        vSbd.Append(" ,primary key(id autoincrement) ");
        vSbd.Append(" ); ");
        // At most one __cell row may exist for a given page, sheet, row and column.
        vSbd.Append(" create unique index XAL__cell ");
        vSbd.Append(" on __cell ");
        vSbd.Append(" ( ");
        vSbd.Append(" p ");
        vSbd.Append(" ,sh ");
        vSbd.Append(" ,r ");
        vSbd.Append(" ,c ");
        vSbd.Append(" ); ");

        ExecMultiSql(vSbd.ToString());
    }

    /// <summary>
    /// 载入sheet信息
    /// </summary>
    /// <param name="root"></param>
    public static void Load_Sheet(XmlElement root)
    {
        XmlNodeList vShList;
        XmlElement vSh;
        XmlElement vSheet;
        // Every sh element under root, at any depth, sets one group of parameters; the insert runs
        // once after the loop and only when vPar.count is above zero, so XML without sh elements
        // writes nothing.
        string vSql = "insert into _sheet(sh,sheetId,r1,c1,r2,c2,zero,fontName,fontSize,stdHeight,stdWidth)values(?,?,?,?,?,?,?,?,?,?,?)";

        vShList = root.GetElementsByTagName("sh");
        cESParams vPar = new cESParams();
        for (int i = 0; i < vShList.Count; i++)
        {
            vSh = (XmlElement)vShList.Item(i);

            // The i attribute is used twice: parsed as the integer key sh, and unchanged as the
            // text sheetId.
            vPar.SetInt(0, "", int.Parse(vSh.GetAttribute("i")));
            vPar.SetText(1, "", vSh.GetAttribute("i"));

            vPar.SetInt(2, "", int.Parse(vSh.GetAttribute("r1")));
            vPar.SetInt(3, "", int.Parse(vSh.GetAttribute("c1")));
            // r2 and c2 are the last row and column, start plus count minus one: r1 = 1 with rn =
            // 50 gives r2 = 50, and c1 = 2 with cn = 10 gives c2 = 11.
            vPar.SetInt(4, "", int.Parse(vSh.GetAttribute("r1")) + int.Parse(vSh.GetAttribute("rn")) - 1);
            vPar.SetInt(5, "", int.Parse(vSh.GetAttribute("c1")) + int.Parse(vSh.GetAttribute("cn")) - 1);

            // Each sh element must have an att/standard child, or SelectSingleNode returns null
            // and the next line throws NullReferenceException. A missing numeric attribute comes
            // back from GetAttribute as an empty string, which int.Parse rejects with
            // FormatException.
            vSheet = (XmlElement)vSh.SelectSingleNode("att/standard");
            vPar.SetInt(6, "", int.Parse(vSheet.GetAttribute("zero")));
            vPar.SetText(7, "", vSheet.GetAttribute("fontname"));
            vPar.SetInt(8, "", int.Parse(vSheet.GetAttribute("fontsize")));
            // double.Parse uses the current culture, so the decimal separator in height and width
            // must match it.
            vPar.SetDouble(9, "", double.Parse(vSheet.GetAttribute("height")));
            vPar.SetDouble(10, "", double.Parse(vSheet.GetAttribute("width")));
        }
        if (vPar.count > 0)
        {
            fDba.ExecSql(ref vSql, vPar);
        }
    }

    /// <summary>
    /// 模版
    /// </summary>
    /// <param name="root"></param>
    public static void Load_t(XmlElement root)
    {
        XmlNodeList vTList;
        XmlElement vT;
        string vSql = "insert into _t(id,name,style,sh,r1,c1,r2,c2)values(?,?,?,?,?,?,?,?)";

        // Each t element anywhere under root becomes one set of _t values; its s attribute is
        // stored as is and later cast to esCaseStyle.
        vTList = root.GetElementsByTagName("t");
        cESParams vPar = new cESParams();
        for (int i = 0; i < vTList.Count; i++)
        {
            vT = (XmlElement)vTList.Item(i);

            // i becomes _t's primary key, so two t elements with the same i break the key when the
            // single insert runs.
            vPar.SetInt(0, "", int.Parse(vT.GetAttribute("i")));
            vPar.SetText(1, "", vT.GetAttribute("n"));
            vPar.SetInt(2, "", int.Parse(vT.GetAttribute("s")));
            vPar.SetInt(3, "", int.Parse(vT.GetAttribute("sh")));
            vPar.SetInt(4, "", int.Parse(vT.GetAttribute("r1")));
            vPar.SetInt(5, "", int.Parse(vT.GetAttribute("c1")));
            vPar.SetInt(6, "", int.Parse(vT.GetAttribute("r2")));
            vPar.SetInt(7, "", int.Parse(vT.GetAttribute("c2")));
        }
        if (vPar.count > 0)
        {
            fDba.ExecSql(ref vSql, vPar);
        }
    }

    /// <summary>
    /// 字段
    /// </summary>
    /// <param name="root"></param>
    public static void Load_f(XmlElement root)
    {
        XmlNodeList vFList;
        XmlElement vF;
        string vSql = " insert into _f(id,tId,name,headerMark,r1,c1,r2,c2,baseType,merge,mergeDependFld)values(?,?,?,?,?,?,?,?,?,?,?) ";

        // f elements are found at any depth, but each must sit directly inside its template
        // element, since tId is read from the parent's i attribute.
        vFList = root.GetElementsByTagName("f");
        cESParams vPar = new cESParams();
        for (int i = 0; i < vFList.Count; i++)
        {
            vF = (XmlElement)vFList.Item(i);

            vPar.SetInt(0, "", int.Parse(vF.GetAttribute("i")));
            // GetNamedItem returns null when the parent has no i attribute, and reading InnerText
            // then throws NullReferenceException.
            vPar.SetInt(1, "", int.Parse(vF.ParentNode.Attributes.GetNamedItem("i").InnerText));
            vPar.SetText(2, "", vF.GetAttribute("n"));
            vPar.SetInt(3, "", int.Parse(vF.GetAttribute("hm")));
            vPar.SetInt(4, "", int.Parse(vF.GetAttribute("r1")));
            vPar.SetInt(5, "", int.Parse(vF.GetAttribute("c1")));
            vPar.SetInt(6, "", int.Parse(vF.GetAttribute("r2")));
            vPar.SetInt(7, "", int.Parse(vF.GetAttribute("c2")));
            // bt, merge and mergeDependFld are required: an absent attribute gives an empty string
            // that int.Parse rejects.
            vPar.SetInt(8, "", int.Parse(vF.GetAttribute("bt")));
            vPar.SetInt(9, "", int.Parse(vF.GetAttribute("merge")));
            vPar.SetInt(10, "", int.Parse(vF.GetAttribute("mergeDependFld")));
        }
        if (vPar.count > 0)
        {
            fDba.ExecSql(ref vSql, vPar);
        }
    }

    /// <summary>
    /// 删除收集，打印的字段
    /// </summary>
    public static void Load_delFldsNotInOverprintFlds()
    {
        bool vDelFinished = false;
        cESParams vPar = new cESParams();
        // This removes the fields of every template on a sheet where Overprint is "1", unless
        // the field's id is in that sheet's PrintFlds list. Wrapping both sides in commas
        // means id 1 does not match "11". For example, ",3,11," matches "%,11,%" but not "%,1,%".
        string vSql = " delete from _f where tId in (select t.id from _prop p,_t t where t.sh = p.sh and p.propName = ? and p.propValue1 = '1') and not exists(select * from _prop p where p.propName = ? and ',' || p.propValue1 || ',' like '%,' || _f.id || ',%') ";

        // Parameter 0 picks the sheets whose OverPrint property value is '1'; parameter 1 names
        // the gaPropName[19] rows that hold the field ids to keep.
        vPar.SetText(0, "", ESPrinterMain.gaPropName[(int)propName.OverPrint]);
        vPar.SetText(1, "", ESPrinterMain.gaPropName[19]);

        fDba.ExecSql(ref vSql, vPar);
        // affectedRows is read right after the delete; when it is 0 the template cleanup below is
        // skipped.
        if (fDba.affectedRows > 0)
        {
            vDelFinished = true;
        }

        if (vDelFinished)
        {
            // Removes every template left without a field, including one that had none before this
            // call; Load_SetCellValInTs then skips t nodes for these ids, because its _t lookup
            // comes back empty.
            vSql = " delete from _t where id not in (select tId from _f) ";
            fDba.ExecSql(ref vSql);
        }
    }

    /// <summary>
    /// 特殊行高列宽
    /// </summary>
    /// <param name="root"></param>
    public static void Load_specialSize(XmlElement root)
    {
        string vRowSql = "insert into _RowHeight(sh,r1,r2,height)values(?,?,?,?)";
        string vColSql = "insert into _ColWidth(sh,c1,c2,width)values(?,?,?,?)";
        // The heights and widths of all sheets go into two parameter sets, and each set is written
        // by one statement after the loop.
        XmlNodeList vShNodeList = root.GetElementsByTagName("sh");
        XmlNodeList vSizeNodeList;
        XmlElement vSh;
        XmlElement vSizeNode;
        XmlElement vNode;
        int vSheet;
        double vSize;
        cESParams vRowPar = new cESParams();
        cESParams vColPar = new cESParams();

        for (int i = 0; i < vShNodeList.Count; i++)
        {
            vSh = (XmlElement)vShNodeList.Item(i);
            vSheet = int.Parse(vSh.GetAttribute("i"));

            // rowheight elements are searched at any depth inside the sheet, and the height on
            // each one applies to every child range inside it.
            vSizeNodeList = vSh.GetElementsByTagName("rowheight");
            for (int j = 0; j < vSizeNodeList.Count; j++)
            {
                vSizeNode = (XmlElement)vSizeNodeList.Item(j);
                vSize = double.Parse(vSizeNode.GetAttribute("height"));

                for (int k = 0; k < vSizeNode.ChildNodes.Count; k++)
                {
                    // Every child must be an element; a text or comment child fails the cast with
                    // InvalidCastException.
                    vNode = (XmlElement)vSizeNode.ChildNodes[k];
                    vRowPar.SetInt(0, "", vSheet);
                    // Example: a rowheight with height "20" holding children r1=3, r2=5 and r1=8,
                    // r2=8 on sheet 1 gives the values (1, 3, 5, 20) and (1, 8, 8, 20).
                    vRowPar.SetInt(1, "", int.Parse(vNode.GetAttribute("r1")));
                    vRowPar.SetInt(2, "", int.Parse(vNode.GetAttribute("r2")));
                    vRowPar.SetDouble(3, "", vSize);
                }
            }

            // Column widths follow the same shape, with the width attribute on each colwidth
            // element and c1, c2 on its children.
            vSizeNodeList = vSh.GetElementsByTagName("colwidth");
            for (int j = 0; j < vSizeNodeList.Count; j++)
            {
                vSizeNode = (XmlElement)vSizeNodeList.Item(j);
                vSize = double.Parse(vSizeNode.GetAttribute("width"));

                for (int k = 0; k < vSizeNode.ChildNodes.Count; k++)
                {
                    vNode = (XmlElement)vSizeNode.ChildNodes[k];
                    vColPar.SetInt(0, "", vSheet);
                    vColPar.SetInt(1, "", int.Parse(vNode.GetAttribute("c1")));
                    vColPar.SetInt(2, "", int.Parse(vNode.GetAttribute("c2")));
                    vColPar.SetDouble(3, "", vSize);
                }
            }
        }
        if (vRowPar.count > 0)
        {
            fDba.ExecSql(ref vRowSql, vRowPar);
        }
        if (vColPar.count > 0)
        {
            fDba.ExecSql(ref vColSql, vColPar);
        }
    }

    /// <summary>
    /// 加载边框
    /// </summary>
    /// <param name="root"></param>
    public static void Load_Border(XmlElement root)
    {
        string vSql = " insert into border (borderId,style,width,color,compoundarray)values(?,?,?,?,?) ";

        XmlElement vBorder;
        int vColor = 0;
        cESParams vPar = new cESParams();
        int vStyle = 0;
        string vCompoundArray = "";

        // The direct children of root are the border elements, one set of values each; any
        // non-element child fails the cast.
        for (int i = 0; i < root.ChildNodes.Count; i++)
        {
            vBorder = (XmlElement)root.ChildNodes[i];
            // The default line color is computed again for each border, so a color_RGB from one
            // border never carries over to the next.
            vColor = ESPrinterMain.ParseRGB(Color.FromName(ESPrinterMain.cstLineColor));

            if (vBorder.HasAttribute("color_RGB"))
            {
                // color_RGB is already the integer that gets stored, and it replaces the default.
                vColor = int.Parse(vBorder.GetAttribute("color_RGB"));
            }
            vPar.SetInt(0, "", int.Parse(vBorder.GetAttribute("id")));
            // vStyle and vCompoundArray are reset before LineStyleMapping fills them by ref, so
            // anything it leaves unset stays 0 and empty rather than keeping the previous border's
            // values.
            vStyle = 0;
            vCompoundArray = "";
            ESPrinterMain.LineStyleMapping(vBorder.GetAttribute("style"), ref vStyle, ref vCompoundArray);
            vPar.SetInt(1, "", vStyle);
            // The weight attribute is an integer cast to XlBorderWeight and converted by
            // Trans_BorderWeight, whose result is stored as a double.
            vPar.SetDouble(2, "", ESPrinterMain.Trans_BorderWeight((XlBorderWeight)int.Parse(vBorder.GetAttribute("weight"))));
            vPar.SetInt(3, "", vColor);
            vPar.SetText(4, "", vCompoundArray);
        }
        if (vPar.count > 0)
        {
            fDba.ExecSql(ref vSql, vPar);
        }
    }

    /// <summary>
    /// 加载字体
    /// </summary>
    /// <param name="root"></param>
    public static void Load_Font(XmlElement root)
    {
        string vSql = " insert into Font(fontId,name,bold,italic,size,strikeout,underLine,weight,color)values(?,?,?,?,?,?,?,?,?) ";

        string vName = "";
        string vStyle = "";
        string vSize = "";
        int vFSize = 0;
        int vColor = 0;
        XmlElement vFont;
        cESParams vPar = new cESParams();

        // Each direct child of root is one font; any attribute it lacks keeps the default set just
        // below for that font.
        for (int i = 0; i < root.ChildNodes.Count; i++)
        {
            vFont = (XmlElement)root.ChildNodes[i];

            // The defaults are reset on every pass, so one font's name, size, style or color never
            // carries over to the next font.
            vName = ESPrinterMain.FontName;
            vFSize = ESPrinterMain.cstFontSize;
            vStyle = "";
            vColor = ESPrinterMain.ParseRGB(Color.FromName(ESPrinterMain.cstFontColor));
            if (vFont.HasAttribute("name"))
            {
                vName = vFont.GetAttribute("name");
            }
            if (vFont.HasAttribute("style"))
            {
                vStyle = vFont.GetAttribute("style");
            }
            if (vFont.HasAttribute("color_RGB"))
            {
                vColor = int.Parse(vFont.GetAttribute("color_RGB"));
            }
            if (vFont.HasAttribute("size"))
            {
                vSize = vFont.GetAttribute("size");
                // The last two characters are dropped when size is longer than two characters:
                // "12pt" becomes "12" and "9pt" becomes "9", while "10" is kept whole. "10.5pt"
                // becomes "10.5", and int.Parse throws on it.
                if (vSize.Length > 2)
                {
                    vSize = vSize.Substring(0, vSize.Length - 2);
                }
                vFSize = int.Parse(vSize);
            }
            vPar.SetInt(0, "", int.Parse(vFont.GetAttribute("id")));
            vPar.SetText(1, "", vName);
            // Style words are found with case-sensitive Contains on the whole style text, so "bold
            // italic" sets both bold and italic to 1, while "Bold" sets neither.
            vPar.SetInt(2, "", vStyle.Contains("bold") ? 1 : 0);
            vPar.SetInt(3, "", vStyle.Contains("italic") ? 1 : 0);
            vPar.SetInt(4, "", vFSize);
            vPar.SetInt(5, "", 0);
            vPar.SetInt(6, "", vStyle.Contains("underline") ? 1 : 0);
            // The weight column always gets cstFontWeight, and strikeout always gets 0.
            vPar.SetInt(7, "", ESPrinterMain.cstFontWeight);
            vPar.SetInt(8, "", vColor);
        }
        if (vPar.count > 0)
        {
            fDba.ExecSql(ref vSql, vPar);
        }
    }

    /// <summary>
    /// 加载所有对象的样式
    /// </summary>
    /// <param name="root"></param>
    public static void Load_Style(XmlElement root)
    {
        string vSql = "insert into style(id,fontId,borders,bgColor,txtColor,autoWrap,alignment,linealignment,flds,orientation,Indent,shrinkToFit)values(?,?,?,?,?,?,?,?,?,?,?,?)";

        int vFontId = 0;
        int vAutoWrap = 0;
        int vOrientation = 0;
        int vIndent = 0;
        bool vShrinkToFit = false;
        string vBorder = "";
        string vBgColor = "";
        string vAlignment = "";
        string vFlds = "";
        cESParams vPar = new cESParams();
        XmlNodeList vXLs;
        XmlElement vXL;
        StringAlignment vSA = StringAlignment.Near;
        StringAlignment vLSA = StringAlignment.Center;

        // Styles are the xl elements at any depth under root, one set of values each.
        vXLs = root.GetElementsByTagName("xl");
        for (int i = 0; i < vXLs.Count; i++)
        {
            vXL = (XmlElement)vXLs.Item(i);

            // Each optional attribute has an else branch, so every value is reset for each xl
            // element and none carries over from the one before.
            if (vXL.HasAttribute("fontid"))
            {
                vFontId = int.Parse(vXL.GetAttribute("fontid"));
            }
            else
            {
                // fontId 0 means no font; the update after the loop skips such styles, so their
                // txtColor keeps the default font color.
                vFontId = 0;
            }
            if (vXL.HasAttribute("color_RGB"))
            {
                // color_RGB is kept as text and parsed only when stored, defaulting to "0";
                // non-numeric text throws at that parse.
                vBgColor = vXL.GetAttribute("color_RGB");
            }
            else
            {
                vBgColor = "0";
            }
            if (vXL.HasAttribute("border"))
            {
                vBorder = vXL.GetAttribute("border");
            }
            else
            {
                vBorder = "";
            }
            if (vXL.HasAttribute("align"))
            {
                vAlignment = vXL.GetAttribute("align");
            }
            else
            {
                vAlignment = "";
            }
            vSA = StringAlignment.Near;
            vLSA = StringAlignment.Center;
            vOrientation = 0;
            // Alignment, line alignment and orientation are reset for each node before the mapping,
            // so values never leak from the previous style.
            ESPrinterMain.AlignmentMapping(vAlignment, ref vSA, ref vLSA, ref vOrientation);
            if (vXL.HasAttribute("aw"))
            {
                vAutoWrap = int.Parse(vXL.GetAttribute("aw"));
            }
            else
            {
                vAutoWrap = ESPrinterMain.cstAutoWrap;
            }
            if (vXL.HasAttribute("flds"))
            {
                vFlds = vXL.GetAttribute("flds");
            }
            else
            {
                vFlds = "";
            }
            if (vXL.HasAttribute("indent"))
            {
                vIndent = int.Parse(vXL.GetAttribute("indent"));
            }
            else
            {
                vIndent = 0;
            }
            if (vXL.HasAttribute("shrinkToFit"))
            {
                // Only the value 1 turns shrinkToFit on; any other number stores 0, and
                // non-numeric text throws.
                vShrinkToFit = int.Parse(vXL.GetAttribute("shrinkToFit")) == 1;
            }
            else
            {
                vShrinkToFit = false;
            }

            // The first two characters of id are dropped and the rest is parsed, so "xl15" gives
            // style id 15; Load_CellInCs derives a cell's style id from its xl attribute the same
            // way, so the two numbers match.
            vPar.SetInt(0, "", int.Parse(vXL.GetAttribute("id").Substring(2)));
            vPar.SetInt(1, "", vFontId);
            vPar.SetText(2, "", vBorder);
            vPar.SetInt(3, "", int.Parse(vBgColor));
            // txtColor starts as the default font color and is replaced after the loop for styles
            // that have a font.
            vPar.SetInt(4, "", ESPrinterMain.ParseRGB(Color.FromName(ESPrinterMain.cstFontColor)));
            vPar.SetInt(5, "", vAutoWrap);
            // StringAlignment is stored as its integer value (Near 0, Center 1, Far 2), so the
            // defaults store 0 for alignment and 1 for lineAlignment.
            vPar.SetInt(6, "", (int)vSA);
            vPar.SetInt(7, "", (int)vLSA);
            vPar.SetText(8, "", vFlds);
            vPar.SetInt(9, "", vOrientation);
            vPar.SetInt(10, "", vIndent);
            vPar.SetInt(11, "", vShrinkToFit ? 1 : 0);
        }
        if (vPar.count > 0)
        {
            fDba.ExecSql(ref vSql, vPar);
        }

        // Runs only when some xl element was found. It copies each style's font color from the
        // font table, so Load_Font must have run first; a fontId with no font row sets txtColor to
        // null.
        if (vXLs.Count > 0)
        {
            vSql = "update style set txtColor = (select fn.color from font as fn where style.fontId = fn.fontId) where fontId > 0";
            Database.ExecSql(ref vSql);
        }
    }

    /// <summary>
    /// 将模版数据插入到格子表_cell中
    /// </summary>
    public static void Load_CellInTs()
    {
        IESRecordset oR;
        string vSql;

        // Creates the empty _cell rows for every template field, shaped by the template's style,
        // and then gives each cell the style that lists its field. Values are not set here:
        // InsertCellInFld is called without v, so v and txt stay null until Load_SetCellValInTs
        // fills them.
        cESParams vPar = new cESParams();
        //打印类型为格子风格
        vSql = " select f.*,t.sh,t.style from _t t,_f f where f.tId = t.id ";
        //循环查找用于打印的格子，并插入到数据库'_cell'中
        using (oR = fDba.ExecQuery(vSql))
        {
            // The insert text replaces the query text in vSql; the query has already run, so the
            // open recordset is not affected.
            vSql = " insert into _cell(sh,r1,c1,r2,c2,v,txt,fId,merged,styleId)values(?,?,?,?,?,?,?,?,?,?) ";
            while (!oR.eof)
            {
                int vSh = oR.get_fieldsInt("sh");
                int vTStyle = oR.get_fieldsInt("style");
                int vr1 = oR.get_fieldsInt("r1");
                int vc1 = oR.get_fieldsInt("c1");
                int vr2 = oR.get_fieldsInt("r2");
                int vc2 = oR.get_fieldsInt("c2");
                int vF = oR.get_fieldsInt("id");
                int vHeaderMark = oR.get_fieldsInt("headermark");

                int i;
                int j;
                switch ((esCaseStyle)vTStyle)
                {
                    // esSimple gives one cell over the field's whole range, marked merged when
                    // that range covers more than one cell.
                    case esCaseStyle.esSimple:
                        InsertCellInFld(vSh, vr1, vc1, vr2, vc2, vF, ref vPar, vSql);
                        break;
                    case esCaseStyle.esByRow:
                        // esByRow gives one cell per row from r1 to r2, each spanning c1 to c2.
                        // Example: r1=3, r2=5, c1=2, c2=4 gives (3,2)-(3,4), (4,2)-(4,4) and
                        // (5,2)-(5,4), each merged because c1 differs from c2.
                        for (i = vr1; i <= vr2; i++)
                        {
                            InsertCellInFld(vSh, i, vc1, i, vc2, vF, ref vPar, vSql);
                        }
                        break;
                    case esCaseStyle.esByCol:
                        // esByCol gives one cell per column from c1 to c2, each spanning r1 to r2;
                        // when r1 equals r2 each cell is single and merged is 0.
                        for (j = vc1; j <= vc2; j++)
                        {
                            InsertCellInFld(vSh, vr1, j, vr2, j, vF, ref vPar, vSql);
                        }
                        break;
                    case esCaseStyle.esCross:
                        // For cross templates headerMark picks the layout: esFTData splits the
                        // area into single cells, esFTRow into one cell per row, and esTColumn
                        // into one cell per column. Any other headerMark, or any other template
                        // style, adds no cell.
                        switch ((crossFieldType)vHeaderMark)
                        {
                            case crossFieldType.esFTData:
                                // An esFTData area of 2 rows by 3 columns gives six single cells,
                                // all with merged 0.
                                for (i = vr1; i <= vr2; i++)
                                {
                                    for (j = vc1; j <= vc2; j++)
                                    {
                                        InsertCellInFld(vSh, i, j, i, j, vF, ref vPar, vSql);
                                    }
                                }
                                break;
                            case crossFieldType.esFTRow:
                                for (i = vr1; i <= vr2; i++)
                                {
                                    InsertCellInFld(vSh, i, vc1, i, vc2, vF, ref vPar, vSql);
                                }
                                break;
                            case crossFieldType.esTColumn:
                                for (j = vc1; j <= vc2; j++)
                                {
                                    InsertCellInFld(vSh, vr1, j, vr2, j, vF, ref vPar, vSql);
                                }
                                break;
                        }
                        break;
                }

                oR.MoveNext();
            }
            // rowCount counts the rows the query returned, not the parameters collected; the
            // insert runs once, inside the using block while the recordset is still open.
            if (oR.rowCount > 0)
            {
                // This is a plain insert, so two fields whose cells start at the same sheet, row
                // and column break the unique index on _cell.
                fDba.ExecSql(ref vSql, vPar);
            }
        }
        //根据字段更新格子的风格
        vSql = "update _cell set styleId = (select x1.id from style as x1 where ',' || x1.flds || ',' like '%,' || _cell.fId || ',%')";
        fDba.ExecSql(ref vSql);
    }

    /// <summary>
    /// 将数据类型为格子的字段插入到数据库'_cell'中
    /// </summary>
    /// <param name="sh">sheet编号</param>
    /// <param name="r1">r1行号</param>
    /// <param name="c1">c1列号</param>
    /// <param name="r2">r2行号</param>
    /// <param name="c2">c2列号</param>
    /// <param name="fId">字段编号</param>
    /// <param name="oCmd">一个用于插入数据的cESparams</param>
    /// <param name="sql">用于插入数据的sql语句</param>
    /// <param name="v">单元格val</param>
    /// <param name="txt">单元格txt</param>
    /// <param name="styleId">风格</param>
    public static void InsertCellInFld(int sh, int r1, int c1, int r2, int c2, int fId, ref cESParams oCmd, string sql, string v = "", string txt = "", int styleId = 0)
    {
        // Sets parameters 0 to 9 of oCmd in the column order of the _cell insert (sh, r1, c1, r2,
        // c2, v, txt, fId, merged, styleId), so the caller's SQL must list those columns in that
        // order.
        oCmd.SetInt(0, "", sh);
        oCmd.SetInt(1, "", r1);
        oCmd.SetInt(2, "", c1);
        oCmd.SetInt(3, "", r2);
        oCmd.SetInt(4, "", c2);
        // v and txt are both stored null when v is empty, or when f_itemExists finds fId in
        // FldsNotPrint; otherwise both are stored as given, txt even when empty. Only v is tested,
        // so a non-empty txt with an empty v is dropped.
        if (string.IsNullOrEmpty(v) || Pubfunc.f_itemExists(fId.ToString(), LocalDB.FldsNotPrint, ","))
        {
            oCmd.SetNull(5, "", ESDataTypes.esString);
            oCmd.SetNull(6, "", ESDataTypes.esString);
        }
        else
        {
            oCmd.SetText(5, "", v);
            oCmd.SetText(6, "", txt);
        }
        oCmd.SetInt(7, "", fId);
        // merged is 0 only for a one-cell range: (2,3)-(2,3) gives 0, while (2,3)-(2,5) gives 1.
        oCmd.SetInt(8, "", (r1 == r2 && c1 == c2) ? 0 : 1);
        // A styleId of 0 stands for no style and is stored as null.
        if (styleId == 0)
        {
            oCmd.SetNull(9, "", ESDataTypes.esInt);
        }
        else
        {
            oCmd.SetInt(9, "", styleId);
        }
    }

    /// <summary>
    /// 设置格子values
    /// </summary>
    /// <param name="dNode"></param>
    public static void Load_SetCellValInTs(XmlElement dNode)
    {
        IESRecordset oR;
        XmlNodeList vSetList;
        XmlElement vSet;
        XmlElement vRec;
        XmlElement vFld;
        string vC;
        string vV;
        string vTxt;
        // The same update text is used by Load_SetCellValInTs_Cross; both fill the shared vPar
        // through InsertCellSetValOrTxt in the order v, txt, fId, sh, r1, c1, and the update runs
        // once at the end.
        string vSql = "update _cell set v = ?,txt = ? where fId = ? and sh = ? and r1 = ? and c1 = ? ";
        int vTId;
        int vSh;
        int vStyle;
        Enum_DataTypeInPrt vPt;
        int vr1;
        int vc1;
        int vRecNo;
        string vfStr;

        int i;
        int j;
        int k;
        cESParams vPar = new cESParams();
        Dictionary<int, string> vHash = new Dictionary<int, string>();

        // Only the direct t children of dNode are read, each naming a template by its i attribute.
        vSetList = dNode.SelectNodes("t");
        for (i = 0; i < vSetList.Count; i++)
        {
            vSet = (XmlElement)vSetList.Item(i);
            vTId = int.Parse(vSet.GetAttribute("i"));

            // A t whose template is not in _t, for example one removed by
            // Load_delFldsNotInOverprintFlds, is skipped.
            using (oR = fDba.ExecQuery("select * from _t where id ='" + vTId + "'"))
            {
                if (oR.eof)
                {
                    continue;
                }
                vSh = oR.get_fieldsInt("sh");
                vStyle = oR.get_fieldsInt("style");
            }

            // Cross templates take cell positions from the x and y attributes of each record and
            // are handled in their own method.
            if (vStyle == (int)esCaseStyle.esCross)
            {
                Load_SetCellValInTs_Cross(ref vPar, vSql, vSet, vSh);
                continue;
            }
            //将_f表里面的业务字段插入hash表中,只待查询
            vHash.Clear();
            // The map from field id to the field's top-left "r1_c1" text is rebuilt for each
            // template; _f.id is the primary key, so Add never meets a duplicate.
            using (oR = fDba.ExecQuery("select * from _f where tId = '" + vTId + "'"))
            {
                while (!oR.eof)
                {
                    vHash.Add(oR.get_fieldsInt("id"), oR.get_fieldsInt("r1") + "_" + oR.get_fieldsInt("c1"));
                    oR.MoveNext();
                }
            }

            for (j = 0; j < vSet.ChildNodes.Count; j++)
            {
                vRec = (XmlElement)vSet.ChildNodes[j];
                // n is the 1-based record number that shifts the target cell for row and column
                // templates.
                vRecNo = int.Parse(vRec.GetAttribute("n"));
                //遍历vSet中的val和txt
                for (k = 0; k < vRec.ChildNodes.Count; k++)
                {
                    vFld = (XmlElement)vRec.ChildNodes[k];

                    vPt = (Enum_DataTypeInPrt)int.Parse(vFld.GetAttribute("bt"));
                    // Picture fields are not written into _cell.
                    if (vPt == Enum_DataTypeInPrt.esPrtTypePic)
                    {
                        continue;
                    }
                    vC = int.Parse(vFld.GetAttribute("i")).ToString();
                    // Fields that are not among this template's _f rows, such as ones already
                    // deleted, are skipped.
                    if (!vHash.ContainsKey(int.Parse(vC)))
                    {
                        continue;
                    }

                    vfStr = vHash[int.Parse(vC)];
                    vr1 = int.Parse(vfStr.Split('_')[0]);
                    vc1 = int.Parse(vfStr.Split('_')[1]);

                    switch ((esCaseStyle)vStyle)
                    {
                        case esCaseStyle.esByRow:
                            // A row template moves down one row per record: a field at r1 = 4 in
                            // record 3 goes to row 4 + 3 - 1 = 6. An esSimple template gets no
                            // shift, so every record addresses the same cell.
                            vr1 = vr1 + vRecNo - 1;
                            break;
                        case esCaseStyle.esByCol:
                            // A column template moves right the same way: a field at c1 = 2 in
                            // record 4 goes to column 5.
                            vc1 = vc1 + vRecNo - 1;
                            break;
                    }

                    // Only fields with a v attribute are written, and txt reads as empty when
                    // absent. The update matches on field, sheet and top-left, so a record beyond
                    // the cells Load_CellInTs created changes nothing: a field on rows 4 to 6
                    // takes records 1 to 3, and record 4 aims at row 7.
                    if (vFld.HasAttribute("v"))
                    {
                        vV = vFld.GetAttribute("v");
                        vTxt = vFld.GetAttribute("txt");
                        InsertCellSetValOrTxt(vV, vTxt, int.Parse(vC), vSh, vr1, vc1, ref vPar, vSql);
                    }
                }
            }
        }

        if (vPar.count > 0)
        {
            fDba.ExecSql(ref vSql, vPar);
        }
    }

    /// <summary>
    /// 格子打印中横打，竖打的数据处理 Load_SetCellValInTs()情况下通过调用将数据处理好，插入vPar
    /// </summary>
    /// <param name="vPar"></param>
    /// <param name="vSql"></param>
    /// <param name="vSet"></param>
    /// <param name="vSh"></param>
    private static void Load_SetCellValInTs_Cross(ref cESParams vPar, string vSql, XmlElement vSet, int vSh)
    {
        IESRecordset oR;
        // vTs is the template id, read from the same i attribute the caller used.
        int vTs = int.Parse(vSet.GetAttribute("i"));
        int vr1;
        int vc1;

        // The r1 and c1 read here come from the first headerMark 0 field returned and serve as the
        // anchor row and column for the other fields; eof is not checked, so the template is
        // expected to have such a field.
        using (oR = fDba.ExecQuery("select * from _f where tId = '" + vTs + "' and headerMark = 0 "))
        {
            vr1 = oR.get_fieldsInt("r1");
            vc1 = oR.get_fieldsInt("c1");
        }
        int vHeaderMark;
        int vF;

        XmlNodeList vNodeList;
        XmlElement vValInNode;
        int vRecPos;
        int vFldPos;
        string vV;
        string vTxt;

        // Walks all of the template's fields; each takes its values from the f nodes with its id
        // inside r elements, using the parent r's x and y attributes as row and column.
        using (oR = fDba.ExecQuery("select * from _f where tId = '" + vTs + "'"))
        {
            while (!oR.eof)
            {
                vHeaderMark = oR.get_fieldsInt("headerMark");
                vF = oR.get_fieldsInt("id");

                if (vHeaderMark == 2)//表示数据域中的格子
                {
                    // For headerMark 2 only f nodes whose parent r has x equal to the anchor row
                    // are used; each value goes to the field's own r1 row and the column given by
                    // the parent's y. The XPath compares x as text, so "07" does not match an
                    // anchor of 7.
                    vNodeList = vSet.SelectNodes(string.Format("r/f[@i='{0}' and ../@x='{1}']", vF, vr1));
                    for (int j = 0; j < vNodeList.Count; j++)
                    {
                        vValInNode = (XmlElement)vNodeList.Item(j);
                        vRecPos = int.Parse(((XmlElement)vValInNode.ParentNode).GetAttribute("x"));
                        vFldPos = int.Parse(((XmlElement)vValInNode.ParentNode).GetAttribute("y"));
                        vV = vValInNode.GetAttribute("v");
                        vTxt = vValInNode.GetAttribute("txt");

                        InsertCellSetValOrTxt(vV, vTxt, vF, vSh, oR.get_fieldsInt("r1"), vFldPos, ref vPar, vSql);
                    }
                }

                else if (vHeaderMark == 1)
                {
                    // For headerMark 1 only nodes whose parent y equals the anchor column are
                    // used; the value goes to the row given by x and the field's own c1 column.
                    // With anchor column 2, an r with x 7 and y 2 holding field 15 writes to row
                    // 7, column c1 of field 15.
                    vNodeList = vSet.SelectNodes(string.Format("r/f[@i='{0}' and ../@y='{1}']", vF, vc1));
                    for (int j = 0; j < vNodeList.Count; j++)
                    {
                        vValInNode = (XmlElement)vNodeList.Item(j);
                        vRecPos = int.Parse(((XmlElement)vValInNode.ParentNode).GetAttribute("x"));
                        vFldPos = int.Parse(((XmlElement)vValInNode.ParentNode).GetAttribute("y"));

                        vV = vValInNode.GetAttribute("v");
                        vTxt = vValInNode.GetAttribute("txt");

                        InsertCellSetValOrTxt(vV, vTxt, vF, vSh, vRecPos, oR.get_fieldsInt("c1"), ref vPar, vSql);
                    }
                }
                else if (vHeaderMark == 0)//表示非数据域中格子
                {
                    // For headerMark 0 every f node with the id is used, placed at its parent's x
                    // as row and y as column.
                    vNodeList = vSet.SelectNodes(string.Format("r/f[@i='{0}']", vF));
                    for (int j = 0; j < vNodeList.Count; j++)
                    {
                        vValInNode = (XmlElement)vNodeList.Item(j);
                        vRecPos = int.Parse(((XmlElement)vValInNode.ParentNode).GetAttribute("x"));
                        vFldPos = int.Parse(((XmlElement)vValInNode.ParentNode).GetAttribute("y"));

                        vV = vValInNode.GetAttribute("v");
                        vTxt = vValInNode.GetAttribute("txt");

                        InsertCellSetValOrTxt(vV, vTxt, vF, vSh, vRecPos, vFldPos, ref vPar, vSql);
                    }
                }
                oR.MoveNext();
            }
        }
    }

    /// <summary>
    /// Sets the six parameters of the shared _cell update in its order v, txt, fId, sh, r1, c1.
    /// </summary>
    private static void InsertCellSetValOrTxt(string vV, string vTxt, int vF, int vS, int vr1, int vc1, ref cESParams vPar, string vSql)
    {
        // v and txt become null for a cell with no field and no value, or for a field found in
        // FldsNotPrint. A field with an empty v keeps the empty string: fId 5 with v "" writes "",
        // while fId 0 with v "" writes null.
        if ((vF == 0 && string.IsNullOrEmpty(vV)) || Pubfunc.f_itemExists(vF.ToString(), FldsNotPrint, ","))
        {
            vPar.SetNull(0, "", ESDataTypes.esString);
            vPar.SetNull(1, "", ESDataTypes.esString);
        }
        else
        {
            vPar.SetText(0, "", vV);
            vPar.SetText(1, "", vTxt);
        }
        vPar.SetInt(2, "", vF);
        vPar.SetInt(3, "", vS);
        vPar.SetInt(4, "", vr1);
        vPar.SetInt(5, "", vc1);
    }

    /// <summary>
    /// 将采集的格子信息插入数据库
    /// </summary>
    /// <param name="root"></param>
    public static void Load_CellInCs(XmlElement root)
    {
        XmlElement vSh;
        int s;
        Dictionary<string, string> vSheetInfo;
        bool vInfMergeFlds;
        string vFldsInOverprintFlds;
        XmlElement vCNode;
        int vr1;
        int vc1;
        int vr2;
        int vc2;
        int vf;
        int vStyleId;
        string vMerged;
        XmlElement vValInNode;
        string vV;
        string vTxt;
        string vUpdSql;
        // insert or ignore skips a cell whose sheet and top-left corner are already in _cell
        // through the unique index, so a cell created earlier, such as one from Load_CellInTs,
        // keeps its row.
        string vSql = "insert or ignore into _cell(sh,r1,c1,r2,c2,v,txt,fId,merged,styleId)values(?,?,?,?,?,?,?,?,?,?)";
        cESParams vPar = new cESParams();

        // The direct children of root are sheets, identified by their i attribute; ghSheets must
        // hold an entry for each one, or the indexer throws KeyNotFoundException.
        for (int i = 0; i < root.ChildNodes.Count; i++)
        {
            vSh = (XmlElement)root.ChildNodes[i];
            s = int.Parse(vSh.GetAttribute("i"));
            vSheetInfo = ESPrinterMain.ghSheets[s];
            // Overprint holds the per-sheet flag that turns on merged overprint fields.
            // PrintFlds holds the comma list of field ids to keep. Both are read from
            // ghSheets, so those values must already be loaded for sheet s.
            if (vSheetInfo.ContainsKey(ESPrinterMain.gaPropName[(int)propName.OverPrint]))
            {
                vInfMergeFlds = vSheetInfo[ESPrinterMain.gaPropName[(int)propName.OverPrint]] == "1";//信息合并打印字段
            }
            else
            {
                vInfMergeFlds = false;
            }
            // vFldsInOverprintFlds stays empty unless merging is on and the sheet holds a
            // gaPropName[19] entry.
            vFldsInOverprintFlds = "";
            if (vInfMergeFlds)
            {
                if (vSheetInfo.ContainsKey(ESPrinterMain.gaPropName[19]))
                {
                    vFldsInOverprintFlds = vSheetInfo[ESPrinterMain.gaPropName[19]];
                }
                else if (vSheetInfo.ContainsKey(ESPrinterMain.gaPropName[(int)propName.OutGravityMode]))
                {
                    if (vSheetInfo[ESPrinterMain.gaPropName[(int)propName.OutGravityMode]] == "0")
                    {
                        string vS1 = vSheetInfo[ESPrinterMain.gaPropName[(int)propName.ExceptField]];
                    }
                }
            }

            for (int k = 0; k < vSh.ChildNodes.Count; k++)
            {
                vCNode = (XmlElement)vSh.ChildNodes[k];

                // A missing r2 or c2 means a single cell; inf is the field id, 0 for a static
                // cell; xl names the style, with its first two characters dropped as in
                // Load_Style.
                vr1 = int.Parse(vCNode.GetAttribute("r1"));
                vc1 = int.Parse(vCNode.GetAttribute("c1"));
                if (vCNode.HasAttribute("r2"))
                {
                    vr2 = int.Parse(vCNode.GetAttribute("r2"));
                }
                else
                {
                    vr2 = vr1;
                }
                if (vCNode.HasAttribute("c2"))
                {
                    vc2 = int.Parse(vCNode.GetAttribute("c2"));
                }
                else
                {
                    vc2 = vc1;
                }
                if (vCNode.HasAttribute("inf"))
                {
                    vf = int.Parse(vCNode.GetAttribute("inf"));
                }
                else
                {
                    vf = 0;
                }
                if (vCNode.HasAttribute("xl"))
                {
                    vStyleId = int.Parse(vCNode.GetAttribute("xl").Substring(2));
                }
                else
                {
                    vStyleId = 0;
                }

                // With merging on, static cells without a field are not printed at all.
                if (vf == 0 && vInfMergeFlds)//信息打印字段合并
                {
                    continue;
                }
                if (vf == 0 && !vInfMergeFlds)//打印其他字体，例如静态字体
                {
                    // A static cell takes its value from the v and txt attributes, or else from
                    // the first val child, using its v attribute and its inner text as txt. A node
                    // with children but no val child makes SelectSingleNode return null and then
                    // throws.
                    vV = "";
                    vTxt = "";
                    if (vCNode.HasAttribute("v"))
                    {
                        vV = vCNode.GetAttribute("v");
                        vTxt = vCNode.GetAttribute("txt");
                    }
                    else if (vCNode.HasChildNodes)
                    {
                        vValInNode = (XmlElement)vCNode.SelectSingleNode("val");
                        vV = vValInNode.GetAttribute("v");
                        vTxt = vValInNode.InnerText;
                    }

                    // An empty txt takes v, except when v is "0": v "Total" with no txt gives txt
                    // "Total", while v "0" leaves txt empty.
                    if (string.IsNullOrEmpty(vTxt) && vV != "0")
                    {
                        vTxt = vV;
                    }

                    // With fId 0, InsertCellInFld keeps v unless v is empty or f_itemExists finds
                    // "0" in FldsNotPrint; these rows are written only by the statement after the
                    // loop.
                    InsertCellInFld(s, vr1, vc1, vr2, vc2, vf, ref vPar, vSql, vV, vTxt, vStyleId);

                }
                else if (vf > 0)
                {
                    if (vInfMergeFlds && !Pubfunc.f_itemExists(vf.ToString(), vFldsInOverprintFlds, ","))//不在合并打印字段中的无需打印
                    {
                        continue;
                    }

                    // Field cells are never inserted here; they only update rows that
                    // Load_CellInTs created, so that method must run first.
                    vMerged = (vr1 == vr2 && vc1 == vc2) ? "0" : "1";
                    if (vMerged == "1")
                    {
                        // Marks the template cell with this field and top-left corner as merged
                        // and stretches it to r2, c2; r1 and c1 are written back with the values
                        // they are matched on, so only r2, c2 and merged change. Example: field 8
                        // at (2,3)-(2,5) updates the merged = 0 row with fId 8, r1 2 and c1 3 to
                        // r2 2, c2 5, merged 1.
                        vUpdSql = "update _cell set merged=1,r1='{0}',c1 ='{1}',r2='{2}',c2='{3}' where fId = '{4}' and r1 = '{5}' and c1 = '{6}' and _cell.merged = 0";
                        vUpdSql = string.Format(vUpdSql, vr1, vc1, vr2, vc2, vf, vr1, vc1);
                        // These updates run at once inside the loop, unlike the inserts collected
                        // in vPar.
                        fDba.ExecSql(ref vUpdSql);
                    }

                    if (vStyleId > 0)
                    {
                        // Changes the style only where it is null or differs, on the field's row
                        // in this sheet; because the styleId update at the end of Load_CellInTs
                        // would overwrite it, this method runs after that one.
                        vUpdSql = "update _cell set styleId ='{0}' where fId = '{1}' and sh = '{2}' and r1 = '{3}' and c1 = '{4}' and (_cell.styleId is null or _cell.styleId <> '{5}')";
                        vUpdSql = string.Format(vUpdSql, vStyleId, vf, s, vr1, vc1, vStyleId);
                        fDba.ExecSql(ref vUpdSql);
                    }
                }
            }
        }
        fDba.ExecSql(ref vSql, vPar);
    }

    /// <summary>
    /// 打印属性
    /// </summary>
    /// <param name="root"></param>
    public static void Load_PrintProp(XmlElement root)
    {
        cESParams vPar = new cESParams();
        // Prop nodes are read by the child path RT/Sheet/Prop from root; when there are none, an
        // exception carrying resource text 22603 stops the load.
        XmlNodeList vPropNodeList = root.SelectNodes("RT/Sheet/Prop");
        if (vPropNodeList.Count == 0)
        {
            throw (new Exception(ResourceExternal.Name(22603)));
        }
        XmlElement vPropNode;
        int s;
        string vPropName;
        int vPropType;
        string vPropValue1;
        string vPropValue2;
        string vPropDis;

        int vr1;
        int vr2;
        int vc1;
        int vc2;
        string vSql = "insert into _prop(sh,propType,propName,propValue1,propValue2,displayValue,r1,r2,c1,c2)values(?,?,?,?,?,?,?,?,?,?)";
        for (int i = 0; i < vPropNodeList.Count; i++)
        {
            vPropNode = (XmlElement)vPropNodeList.Item(i);
            // The sheet number is the sh attribute of the enclosing Sheet element.
            s = int.Parse(((XmlElement)vPropNode.ParentNode).GetAttribute("sh"));
            vPropName = vPropNode.GetAttribute("PropName");
            vPropType = int.Parse(vPropNode.GetAttribute("PropType"));
            vPropValue1 = vPropNode.GetAttribute("PropValue1");
            vPropValue2 = vPropNode.GetAttribute("PropValue2");
            vPropDis = "";

            // The range values reset to 0 for each property; 0 means unset and is stored as null
            // below, so a real row or column 0 would also end up null.
            vr1 = 0;
            vr2 = 0;
            vc1 = 0;
            vc2 = 0;

            vPar.SetInt(0, "", s);
            vPar.SetInt(1, "", vPropType);
            vPar.SetText(2, "", vPropName);
            vPar.SetText(3, "", vPropValue1);
            vPar.SetText(4, "", vPropValue2);
            // The row range properties (PageHeader and PageFooter) store r1 and r2, and r2 defaults to
            // r1.
            if (vPropName == ESPrinterMain.gaPropName[(int)propName.Top] || vPropName == ESPrinterMain.gaPropName[(int)propName.Bottom])
            {
                vr1 = int.Parse(vPropNode.GetAttribute("r1"));
                if (vPropNode.HasAttribute("r2"))
                {
                    vr2 = int.Parse(vPropNode.GetAttribute("r2"));
                }
                else
                {
                    vr2 = vr1;
                }
            }
            else if (vPropName == ESPrinterMain.gaPropName[(int)propName.PrintArea])//页眉，页脚
            {
                vr1 = int.Parse(vPropNode.GetAttribute("r1"));
                vr2 = int.Parse(vPropNode.GetAttribute("r2"));
                vc1 = int.Parse(vPropNode.GetAttribute("c1"));
                vc2 = int.Parse(vPropNode.GetAttribute("c2"));
            }
            else if (vPropType == 1 && vPropNode.HasAttribute("r1"))
            {
                vr1 = int.Parse(vPropNode.GetAttribute("r1"));
                vc1 = int.Parse(vPropNode.GetAttribute("c1"));
                // For a type 1 property with a position, PropValue1 must be an integer; it is
                // passed to ExpTrans with the DisplayValue attribute to build displayValue.
                vPropDis = ESPrinterMain.ExpTrans(int.Parse(vPropValue1), vPropNode.GetAttribute("DisplayValue"));
            }

            // An empty display text is stored as null.
            if (!string.IsNullOrEmpty(vPropDis))
            {
                vPar.SetText(5, "", vPropDis);
            }
            else
            {
                vPar.SetNull(5, "", ESDataTypes.esString);
            }
            if (vr1 > 0)
            {
                vPar.SetInt(6, "", vr1);
            }
            else
            {
                vPar.SetNull(6, "", ESDataTypes.esInt);
            }
            if (vr2 > 0)
            {
                vPar.SetInt(7, "", vr2);
            }
            else
            {
                vPar.SetNull(7, "", ESDataTypes.esInt);
            }

            if (vc1 > 0)
            {
                vPar.SetInt(8, "", vc1);
            }
            else
            {
                vPar.SetNull(8, "", ESDataTypes.esInt);
            }

            if (vc2 > 0)
            {
                vPar.SetInt(9, "", vc2);
            }
            else
            {
                vPar.SetNull(9, "", ESDataTypes.esInt);
            }

            // The gaPropName[2] value holds four margins joined by '|'; after its own values,
            // parameters are set again for MarginL, MarginT, MarginR and MarginB, each with the
            // matching piece. "1.5|2|1.5|2" gives MarginL "1.5", MarginT "2", MarginR "1.5" and
            // MarginB "2". Fewer than four pieces throw IndexOutOfRangeException.
            if (vPropName == ESPrinterMain.gaPropName[2])
            {
                string[] vS = vPropValue1.Split('|');
                string[] vSA = { "MarginL", "MarginT", "MarginR", "MarginB" };
                for (int k = 0; k <= 3; k++)
                {
                    vPropValue1 = vSA[k];
                    vPar.SetInt(0, "", s);
                    vPar.SetInt(1, "", vPropType);
                    vPar.SetText(2, "", vPropValue1);
                    vPar.SetText(3, "", vS[k]);
                    vPar.SetNull(4, "", ESDataTypes.esString);
                    vPar.SetNull(5, "", ESDataTypes.esString);
                    vPar.SetNull(6, "", ESDataTypes.esInt);
                    vPar.SetNull(7, "", ESDataTypes.esInt);
                    vPar.SetNull(8, "", ESDataTypes.esInt);
                    vPar.SetNull(9, "", ESDataTypes.esInt);
                }
            }
            else if (vPropName == ESPrinterMain.gaPropName[(int)propName.OverPrint])//勾选信息合并打印字段
            {
                // When merging is on, PropValue2 is also stored under the PrintFlds name.
                // Load_delFldsNotInOverprintFlds reads that row as the list of field ids to keep.
                if (vPropValue1 == "1")
                {
                    vPropValue1 = ESPrinterMain.gaPropName[19];
                    vPar.SetInt(0, "", s);
                    vPar.SetInt(1, "", vPropType);
                    vPar.SetText(2, "", vPropValue1);
                    vPar.SetText(3, "", vPropValue2);
                    vPar.SetNull(4, "", ESDataTypes.esString);
                    vPar.SetNull(5, "", ESDataTypes.esString);
                    vPar.SetNull(6, "", ESDataTypes.esInt);
                    vPar.SetNull(7, "", ESDataTypes.esInt);
                    vPar.SetNull(8, "", ESDataTypes.esInt);
                    vPar.SetNull(9, "", ESDataTypes.esInt);
                }
            }
            else if (vPropName == ESPrinterMain.gaPropName[(int)propName.OutGravityMode])//系统参数"信息打印合并字段的范围"
            {
                // The same copy is made under FldsNotPrint when the range property is "0".
                if (vPropValue1 == "0")
                {
                    vPropValue1 = ESPrinterMain.gaPropName[(int)propName.ExceptField];
                    // Like the margin and OverPrint copies, this row keeps the source property's
                    // type and stores null for propValue2, displayValue and every range column.
                    vPar.SetInt(0, "", s);
                    vPar.SetInt(1, "", vPropType);
                    vPar.SetText(2, "", vPropValue1);
                    vPar.SetText(3, "", vPropValue2);
                    vPar.SetNull(4, "", ESDataTypes.esString);
                    vPar.SetNull(5, "", ESDataTypes.esString);
                    vPar.SetNull(6, "", ESDataTypes.esInt);
                    vPar.SetNull(7, "", ESDataTypes.esInt);
                    vPar.SetNull(8, "", ESDataTypes.esInt);
                    vPar.SetNull(9, "", ESDataTypes.esInt);
                }
            }
        }
        // Everything set in the loop is written by this one statement; a second Prop with the same
        // sheet and name breaks _prop's key.
        if (vPar.count > 0)
        {
            fDba.ExecSql(ref vSql, vPar);
        }
    }

    /// <summary>
    /// 插入水印信息
    /// </summary>
    /// <param name="root"></param>
    public static void Load_WaterMarking(XmlElement root)
    {
        cESParams vPar = new cESParams();
        XmlNodeList vWList;
        XmlElement vW;
        int vs = 0;
        int vT = 0;
        int vSize = 0;
        int vColor = 0;
        int vAngle = 0;
        int vOpacity = 0;
        int vPosition = 0;
        string vText = "";
        string vFont = "";
        string vImg = "";
        int vImgW = 0;
        int vImgH = 0;
        string vSql = "insert into watermarking(sheetId,type,content,fontname,fontsize,angle,fontcolor,opacity,position,image,imgWidth,imgHeight)values(?,?,?,?,?,?,?,?,?,?,?,?)";

        // WaterMarking nodes come from the child path RT/Sheet/WaterMarking, and the sheet number
        // is the parent's sh attribute.
        vWList = root.SelectNodes("RT/Sheet/WaterMarking");
        for (int i = 0; i < vWList.Count; i++)
        {
            vW = (XmlElement)vWList.Item(i);
            vs = int.Parse(vW.ParentNode.Attributes.GetNamedItem("sh").InnerText);

            // type, fontSize, fontColor, angle, position and opacity are required integers; word,
            // fontName and image are stored as text and become empty strings when absent.
            vT = int.Parse(vW.GetAttribute("type"));
            vText = vW.GetAttribute("word");
            vFont = vW.GetAttribute("fontName");
            vSize = int.Parse(vW.GetAttribute("fontSize"));
            vColor = int.Parse(vW.GetAttribute("fontColor"));
            vAngle = int.Parse(vW.GetAttribute("angle"));
            vPosition = int.Parse(vW.GetAttribute("position"));
            vImg = vW.GetAttribute("image");
            vOpacity = int.Parse(vW.GetAttribute("opacity"));

            // Image width and height are optional and store 0 when absent.
            vImgW = vW.HasAttribute("imgWidth") ? int.Parse(vW.GetAttribute("imgWidth")) : 0;
            vImgH = vW.HasAttribute("imgHeight") ? int.Parse(vW.GetAttribute("imgHeight")) : 0;

            vPar.SetInt(0, "", vs);
            vPar.SetInt(1, "", vT);
            vPar.SetText(2, "", vText);
            vPar.SetText(3, "", vFont);
            vPar.SetInt(4, "", vSize);
            vPar.SetInt(5, "", vAngle);
            vPar.SetInt(6, "", vColor);
            vPar.SetInt(7, "", vOpacity);
            vPar.SetInt(8, "", vPosition);
            vPar.SetText(9, "", vImg);
            vPar.SetInt(10, "", vImgW);
            vPar.SetInt(11, "", vImgH);
        }

        if (vPar.count > 0)
        {
            fDba.ExecSql(ref vSql, vPar);
        }
    }

    /// <summary>
    /// 手动分页
    /// </summary>
    /// <param name="root"></param>
    public static void Load_PageBreaks(XmlElement root)
    {
        XmlNodeList vPBList;
        XmlNode vPB;
        string vHPb;
        int vs;
        cESParams vPar = new cESParams();
        string vSql = "insert into pageBreaks(sheetId,hpageBreaks)values(?,?)";

        vPBList = root.SelectNodes("RT/Sheet/PageBreaks");
        // vHSheet refers to the same dictionary object as ESPrinterMain.ghSheets, so the changes
        // below are also seen through ghSheets.
        Dictionary<int, Dictionary<string, string>> vHSheet = ESPrinterMain.ghSheets;

        for (int i = 0; i < vPBList.Count; i++)
        {
            vPB = vPBList[i];
            // Every PageBreaks node must carry HPageBreaks: the indexer returns null for a missing
            // attribute, and reading InnerText then throws. An empty value adds neither a
            // parameter set nor a ghSheets entry.
            vHPb = vPB.Attributes["HPageBreaks"].InnerText;
            if (!string.IsNullOrEmpty(vHPb))
            {
                vs = int.Parse(vPB.ParentNode.Attributes.GetNamedItem("sh").InnerText);
                vPar.SetInt(0, "", vs);
                vPar.SetText(1, "", vHPb);
                // ghSheets must already hold the sheet. The value is added under the key
                // HPageBreaks or replaces an earlier one, so the last PageBreaks node of a sheet
                // wins there, while each node still sets its own parameters.
                Dictionary<string, string> vHDic = vHSheet[vs];
                if (!vHDic.ContainsKey("HPageBreaks"))
                {
                    vHDic.Add("HPageBreaks", vHPb);
                }
                else
                {
                    vHDic["HPageBreaks"] = vHPb;
                }
            }
        }
        if (vPar.count > 0)
        {
            fDba.ExecSql(ref vSql, vPar);
        }
    }

    /// <summary>
    /// 图片打印
    /// </summary>
    /// <param name="shapeRoot"></param>
    public static void LoadShapeData(XmlElement shapeRoot)
    {
        cESParams vPar = new cESParams();
        string vSql = "insert into _Shape(sheet,topleftcellrow,topleftcellcol,bottomrightcellrow,top,left,width,height,zorder,handle,src,type)values(?,?,?,?,?,?,?,?,?,?,?,?)";

        // Each direct child of shapeRoot is one shape; attribute names are case-sensitive, so
        // Sheet, Zorder and HANDLE must be spelled exactly as read here.
        for (int i = 0; i < shapeRoot.ChildNodes.Count; i++)
        {
            XmlElement vNode = (XmlElement)shapeRoot.ChildNodes[i];

            // Sheet, the three cell positions, Zorder and HANDLE are required integers; Top, Left,
            // Width and Height are doubles parsed with the current culture.
            vPar.SetInt(0, "", int.Parse(vNode.GetAttribute("Sheet")));
            vPar.SetInt(1, "", int.Parse(vNode.GetAttribute("TopLeftCellRow")));
            vPar.SetInt(2, "", int.Parse(vNode.GetAttribute("TopLeftCellCol")));
            vPar.SetInt(3, "", int.Parse(vNode.GetAttribute("BottomRightCellRow")));
            vPar.SetDouble(4, "", double.Parse(vNode.GetAttribute("Top")));
            vPar.SetDouble(5, "", double.Parse(vNode.GetAttribute("Left")));
            vPar.SetDouble(6, "", double.Parse(vNode.GetAttribute("Width")));
            vPar.SetDouble(7, "", double.Parse(vNode.GetAttribute("Height")));
            vPar.SetInt(8, "", int.Parse(vNode.GetAttribute("Zorder")));
            vPar.SetInt(9, "", int.Parse(vNode.GetAttribute("HANDLE")));
            // src is set only when the node has a src attribute.
            if (vNode.HasAttribute("src"))
            {
                vPar.SetText(10, "", vNode.GetAttribute("src"));
            }
            else
            {
                vPar.SetNull(10, "", ESDataTypes.esString);
            }
            // Type is optional and stores 0 when absent, the same as the column default.
            if (vNode.HasAttribute("Type"))
            {
                vPar.SetInt(11, "", int.Parse(vNode.GetAttribute("Type")));
            }
            else
            {
                vPar.SetInt(11, "", 0);
            }
        }
        if (vPar.count > 0)
        {
            fDba.ExecSql(ref vSql, vPar);
        }
    }
}
