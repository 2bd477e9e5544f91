/*
 * Each test builds a Host with an edit that changes one piece of the sample XML, lets KickOff fill
 * its tables, then checks the outcome with SQL on tables such as cell_all, __row, __cell, _cell,
 * style and border, or by rendering pages. Edit replaces text in one named file, Sheet1Prop
 * inserts into sheet 1's properties, and Both chains two edits so one test can change two files.
 * The last two tests call list, border and message helpers directly, with no Host.
 */
using System;
using Xunit;

// The rules that what the control offers rests on, each through KickOff on the sample report with one change.
public class RuleTests
{
    /// <summary>
    /// Exact text of sheet 1's standard element in TpXml; tests use it as an anchor to append sizes
    /// after it or to change its zero flag.
    /// </summary>
    const string Sheet1Standard = "<att><standard zero=\"0\" fontname=\"宋体\" fontsize=\"10\" height=\"20\" width=\"90\"/></att>";

    /// <summary>
    /// Replaces only the first match, and only in the named file; the assertion fails with the
    /// missing text as its message, so a changed sample cannot let a test pass against unedited
    /// XML.
    /// </summary>
    static Func<string, string, string> Edit(string file, string oldText, string newText)
    {
        return (n, x) =>
        {
            if (n != file) return x;
            int i = x.IndexOf(oldText);
            Assert.True(i >= 0, oldText);
            return x.Substring(0, i) + newText + x.Substring(i + oldText.Length);
        };
    }

    static Func<string, string, string> Sheet1Prop(string prop)
    {
        // The prop becomes the first child of sheet 1; an empty prop leaves the file unchanged, as
        // in the first zoom case.
        return Edit("PropXml.xml", "<Sheet sh=\"1\">", "<Sheet sh=\"1\">" + prop);
    }

    static Func<string, string, string> Both(Func<string, string, string> first, Func<string, string, string> second)
    {
        // Applies first, then second, to the same XML; each still checks its own file name, so the
        // two may target different files.
        return (n, x) => second(n, first(n, x));
    }

    static string One(string sql)
    {
        return Assert.Single(Host.Query(sql));
    }

    [Fact]
    public void HPageBreaksStartThePagesAtTheListedRows()
    {
        using (new Host(edit: Sheet1Prop("<PageBreaks HPageBreaks=\"20\"/>")))
        {
            // With a break at row 20, page 1 ends at row 19 and page 2's first row above 3 is row
            // 20.
            Assert.Equal("19", One("select max(r) from __row where p = 1"));
            Assert.Equal("20", One("select min(r) from __row where p = 2 and r > 3"));
        }
    }

    [Fact]
    public void ALaterSheetKeepsItsReportHeaderAndItsOwnPageBreaks()
    {
        // Sheet 2 starts on page 3: row 1 is its report header, row 2 its page header, row 6 its
        // page footer (with no Overprint property), and its break list starts its page 2 at row 4.
        string prop = "<Prop PropType=\"0\" PropName=\"PageHeader\" PropValue1=\"\" PropValue2=\"\" DisplayValue=\"\" r1=\"2\" r2=\"2\"/>"
            + "<Prop PropType=\"0\" PropName=\"PageFooter\" PropValue1=\"\" PropValue2=\"\" DisplayValue=\"\" r1=\"6\" r2=\"6\"/><PageBreaks HPageBreaks=\"4\"/>";
        using (new Host(edit: Edit("PropXml.xml", "<Sheet sh=\"2\">", "<Sheet sh=\"2\">" + prop)))
        {
            // Sheet 1 fills pages 1 and 2, so sheet 2's break gives it pages 3 and 4.
            Assert.Equal(4, Host.Pages);
            // The first text appears only on page 3, while the other two repeat on pages 3 and 4.
            Assert.Equal(new[] { "3" }, Host.Query("select p from cell_all where txt = '部门汇总'"));
            Assert.Equal(new[] { "3", "4" }, Host.Query("select p from cell_all where txt = '人数' order by p"));
            Assert.Equal(new[] { "3", "4" }, Host.Query("select p from cell_all where txt = '10,065.00' order by p"));
            // On page 4 the first row above 2 is row 4, the row in sheet 2's break list.
            Assert.Equal("4", One("select min(r) from __row where p = 4 and r > 2"));
        }
    }

    [Theory]
    [InlineData("50", "", "50")]
    [InlineData("0", "<Prop PropType=\"0\" PropName=\"FitToPagesWide\" PropValue1=\"1\"/><Prop PropType=\"0\" PropName=\"FitToPagesTall\" PropValue1=\"1\"/>", "71")]
    public void ZoomAndFitToPagesPutSheetOneOnOnePage(string zoom, string fit, string applied)
    {
        Func<string, string, string> edit = Edit("PropXml.xml", "PropName=\"Zoom\" PropValue1=\"100\"", "PropName=\"Zoom\" PropValue1=\"" + zoom + "\"");
        using (new Host(edit: Both(edit, Sheet1Prop(fit))))
        {
            // Zoom 50 is applied as given; zoom 0 with fit to one page wide and tall gives the
            // zoom the control computes, expected here as 71.
            Assert.Equal(applied, ESPrinterMain.ghSheets[1]["Zoom"]);
            Assert.Equal(2, Host.Pages);
            // Page 1's footer text must count a total of 2 pages.
            Assert.Contains("第 1 页 共 2 页", Host.Query("select txt from cell_all where p = 1"));
        }
    }

    [Fact]
    public void HiddenRowsAndColumnsAreLeftOut()
    {
        // Height 0 for row 10 and width 0 for column 2 hide them.
        string sizes = "<rowheight height=\"0\"><r r1=\"10\" r2=\"10\"/></rowheight><colwidth width=\"0\"><c c1=\"2\" c2=\"2\"/></colwidth>";
        using (new Host(edit: Edit("TpXml.xml", Sheet1Standard, Sheet1Standard + sizes)))
        {
            // No cell of sheet 1 is placed in row 10 or column 2.
            Assert.Equal("0", One("select count(*) from __cell where sh = 1 and (r = 10 or c = 2)"));
            Assert.Empty(Host.Query("select p from cell_all where txt = '359.00'"));
            Assert.Single(Host.Query("select p from cell_all where txt = '396.00'"));
        }
    }

    [Theory]
    [InlineData("r1=\"1\" r2=\"20\" c1=\"1\" c2=\"3\"", "")]
    [InlineData("r1=\"1\" r2=\"53\" c1=\"1\" c2=\"4\"", "1,1,20,3")]
    public void PrintAreaLeavesOutTheCellsOutsideIt(string range, string areas)
    {
        string prop = "<Prop PropType=\"0\" PropName=\"PrintArea\" PropValue1=\"\" PropValue2=\"" + areas + "\" DisplayValue=\"\" " + range + "/>";
        using (new Host(edit: Sheet1Prop(prop)))
        {
            Assert.Empty(Host.Query("select p from cell_all where sh = 1 and txt in ('金额', '680.00')"));
            Assert.Single(Host.Query("select p from cell_all where txt = '项目'"));
            Assert.Equal(2, Host.Pages);
        }
    }

    [Fact]
    public void EqualValuesMergeAndAMergedCellCutByABreakIsCopiedWithoutText()
    {
        using (new Host())
        {
            // Equal values of field 11 merge into four runs; the only copied cell is on page 2 at
            // row 38, column 1.
            Assert.Equal(new[] { "4-15", "16-30", "31-38", "39-53" }, Host.Query("select r1 || '-' || r2 from _cell where sh = 1 and fid = 11 order by r1"));
            Assert.Equal("2,38,1", One("select p || ',' || r || ',' || c from __cell where isCopy = 1"));
        }
        // A by-column template: three records with equal values in row 7 of sheet 2 merge into one cell.
        string template = "<t i=\"2\" n=\"x\" s=\"3\" sh=\"2\" r1=\"7\" c1=\"1\" r2=\"7\" c2=\"3\">"
            + "<f i=\"21\" n=\"a\" hm=\"0\" r1=\"7\" c1=\"1\" r2=\"7\" c2=\"3\" bt=\"1\" merge=\"1\" mergeDependFld=\"0\"/></t>";
        string record = "<f i=\"21\" bt=\"1\" v=\"A\" txt=\"A\"/>";
        string records = "<t i=\"2\"><r n=\"1\">" + record + "</r><r n=\"2\">" + record + "</r><r n=\"3\">" + record + "</r></t>";
        using (new Host(edit: Both(Edit("TpXml.xml", "</ts>", template + "</ts>"), Edit("RcXml.xml", "</rc>", records + "</rc>"))))
        {
            // The three equal records merge across columns 1 to 3.
            Assert.Equal("1-3", One("select c1 || '-' || c2 from _cell where fId = 21"));
        }
    }

    [Fact]
    public void ACapturedStyleAppliesToAFieldCellWithoutOne()
    {
        // No style lists field 14 any more; the captured cell gives row 4's amount style xl5.
        Func<string, string, string> edit = Both(Edit("TpXml.xml", " flds=\"14\"", ""),
            Edit("TpXml.xml", "<sh i=\"1\">", "<sh i=\"1\"><c r1=\"4\" c1=\"4\" inf=\"14\" xl=\"xl5\"/>"));
        using (new Host(edit: edit))
        {
            // Row 4's amount takes style 5 from the captured cell, while row 5's amount gets no
            // style.
            Assert.Equal("5", One("select styleId from _cell where sh = 1 and r1 = 4 and c1 = 4"));
            Assert.Equal("null", One("select ifnull(styleId, 'null') from _cell where sh = 1 and r1 = 5 and c1 = 4"));
        }
    }

    [Theory]
    [InlineData("0", "null")]
    [InlineData("1", "0.00")]
    public void ZeroValuesFollowTheSheetsZeroFlag(string zero, string shown)
    {
        using (new Host(edit: Edit("TpXml.xml", Sheet1Standard, Sheet1Standard.Replace("zero=\"0\"", "zero=\"" + zero + "\""))))
        {
            Assert.Equal(shown, One("select ifnull(txt, 'null') from _cell where sh = 1 and r1 = 8 and c1 = 4"));
        }
    }

    [Fact]
    public void MonochromeTurnsFillsOffAndTextAndBordersBlack()
    {
        using (new Host(edit: Edit("PropXml.xml", "PropName=\"IgnoreColor\" PropValue1=\"0\"", "PropName=\"IgnoreColor\" PropValue1=\"1\"")))
        {
            // Every style has background and text color 0, and every border has color 0.
            Assert.Equal("0", One("select count(*) from style where bgColor <> 0 or txtColor <> 0"));
            Assert.Equal("0", One("select count(*) from border where color <> 0"));
        }
    }

    [Fact]
    public void OverprintPrintsOnlyItsFieldsWithoutBorders()
    {
        // PropValue2 lists field 14 as the one field to print.
        using (new Host(edit: Sheet1Prop("<Prop PropType=\"0\" PropName=\"Overprint\" PropValue1=\"1\" PropValue2=\"14\" DisplayValue=\"\"/>")))
        {
            Assert.Single(Host.Query("select p from cell_all where txt = '680.00'"));
            Assert.Empty(Host.Query("select p from cell_all where sh = 1 and txt in ('金额', '销售部', '张伟')"));
            Assert.Equal("0", One("select count(*) from style where borders <> '' and id in (select styleId from _cell where sh = 1)"));
        }
    }

    [Theory]
    [InlineData("1,2-9|0", 2)]
    [InlineData("1,3-1|0", 1)]
    [InlineData("1,7-8|0", 3)]
    public void PageRangeIsKeptInsideTheBook(string options, int pages)
    {
        using (Host h = new Host(options))
        {
            Assert.Equal(pages, h.Render().Length);
        }
    }

    [Fact]
    public void AReportWithoutPrintPropertiesIsRefused()
    {
        // A sheet with no Prop children makes construction throw.
        Exception e = Assert.ThrowsAny<Exception>(() => new Host(edit: (n, x) => n == "PropXml.xml" ? "<RTSheetProp><RT RtId=\"x\"><Sheet sh=\"1\"/></RT></RTSheetProp>" : x));
        Assert.Equal("模版没有打印属性", e.Message);
    }

    [Fact]
    public void ListHelpersMatchWholeItems()
    {
        // Matching is by whole item: "1" is not found in "11,12", and an empty list holds nothing.
        Assert.False(Pubfunc.f_itemExists("1", "11,12", ","));
        Assert.True(Pubfunc.f_itemExists("12", "11,12", ","));
        Assert.False(Pubfunc.f_itemExists("1", "", ","));
        string set = "";
        // Only items not yet in the set are appended, in order: "3,1" then "1,11" adds only 11.
        Pubfunc.f_mergeSet("3,1", ref set, ',');
        Pubfunc.f_mergeSet("1,11", ref set, ',');
        Assert.Equal("3,1,11", set);
        // The four border ids come back reordered as the third, first, fourth and second.
        Assert.Equal("3 1 4 2", ESPrinterMain.BorderIDTrans("1 2 3 4"));
    }

    [Fact]
    public void AtSignsAreFilledInOrder()
    {
        // Each @ takes the next argument in order.
        Assert.Equal("第 2 页 共 3 页", ResourceExternal.ErrMsg(22613, "2", "3"));
        Assert.Equal("正在生成第 4 页...", ResourceExternal.ErrMsg(22611, "4"));
        // With no arguments the @ signs stay as they are.
        Assert.Equal("第 @ 条，共 @ 条", ResourceControl.GetErrMsg("第 @ 条，共 @ 条", new string[0]));
    }
}
