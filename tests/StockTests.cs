/*
 * Exercises the inventory pages as an admin: warehouses, the inventory list and its detail,
 * adjustments and transfers. Every warehouse, product and stock level is made through the pages
 * and then checked in grids, alerts and table rows. The local helpers build an unfinished
 * adjustment or transfer by posting Look Up and Add for each line against the page the last post
 * returned. They hand that page back, so a test can inspect a refusal or post Complete itself;
 * Adjust is the same plus Complete. In InventoryRow's result, cell 5 is Transfer In, 6 Transfer
 * Out, 8 Adjusted and 10 Physical Amount.
 */
using Xunit;
using static PelneTo.Tests.Steps;

namespace PelneTo.Tests;

/// <summary>Jobs 10-16: Inventory, InventoryDetail, AddEditWarehouse, InventoryAdjustment, AddEditAdjustment,
/// InventoryTransfer, AddEditTransfer. All data is made through the pages.</summary>
[Collection("app")]
public class StockTests(AppFixture app)
{
    /// <summary>A new warehouse (AddEditWarehouse); returns its ID.</summary>
    static string Warehouse(Browser b, string name)
    {
        // Posting a location adds the warehouse. Its ID is then read from AddEditAdjustment's
        // warehouse list by the new name, which ValueOf needs to match exactly one option.
        b.Post(b.Get("AddEditWarehouse.aspx"), "btn_AddWarehouse", new() { ["tb_Location"] = name });
        return ValueOf(b.Get("AddEditAdjustment.aspx"), "dd_Warehouse", name);
    }

    /// <summary>A new in-use product (NewEditProduct) with wholesale price 2.50.</summary>
    static void Product(Browser b, string code, string alertCount = "0") =>
        b.Post(b.Get("NewEditProduct.aspx?ID=-1"), "AddNew", new()
        {
            ["tb_Code"] = code, ["tb_Description"] = "Stock item " + code, ["txtWholesalePrice"] = "2.50", ["txtAlertCount"] = alertCount, ["DDStatus"] = "InUse",
        });

    /// <summary>AddEditAdjustment: warehouse, then Look Up and Adjust item for each line; the page before Complete.</summary>
    static Page AdjustmentLines(Browser b, string warehouse, params (string Code, int Quantity)[] lines)
    {
        // The warehouse is sent as the event target, standing in for the list's postback, before
        // any line is looked up.
        var page = b.Post(b.Get("AddEditAdjustment.aspx"), fields: new() { ["dd_Warehouse"] = warehouse }, eventTarget: "dd_Warehouse");
        foreach (var (code, quantity) in lines)
        {
            // Each line is looked up and then adjusted with comments "count " plus its code; a
            // later Why search matches on "count".
            page = b.Post(page, "btn_Lookup", new() { ["tb_ItemNo"] = code });
            page = b.Post(page, "btn_AdjustItem", new() { ["tb_ItemQuantity"] = quantity.ToString(), ["tb_headerComments"] = "count " + code });
        }
        return page;
    }

    /// <summary>
    /// Completes the adjustment built by AdjustmentLines and returns the page carrying its alert.
    /// </summary>
    static Page Adjust(Browser b, string warehouse, params (string Code, int Quantity)[] lines) =>
        b.Post(AdjustmentLines(b, warehouse, lines), "btnCompleteAdjustments");

    /// <summary>AddEditTransfer: from and to, then Look Up and Add for each line; the page before Complete.</summary>
    static Page TransferLines(Browser b, string from, string to, params (string Code, int Quantity)[] lines)
    {
        // The from warehouse is set by postback, and the to warehouse is sent with every Look Up.
        var page = b.Post(b.Get("AddEditTransfer.aspx"), fields: new() { ["dd_fromWarehouse"] = from }, eventTarget: "dd_fromWarehouse");
        foreach (var (code, quantity) in lines)
        {
            page = b.Post(page, "btnLookup", new() { ["dd_toWarehouse"] = to, ["tb_ItemCode"] = code });
            // Add takes the quantity for the item just looked up.
            page = b.Post(page, "btnAdd", new() { ["tb_ItemQuantity"] = quantity.ToString() });
        }
        return page;
    }

    /// <summary>The data rows of a grid, without its header and pager rows.</summary>
    static List<List<string>> DataRows(Page page, string grid) =>
        page.Rows(grid).Skip(1).Where(r => r.Count > 3).ToList();

    /// <summary>Inventory.aspx searched by code and warehouse.</summary>
    static List<string> InventoryRow(Browser b, string code, string warehouse) =>
        DataRows(b.Post(b.Get("Inventory.aspx"), "btn_Search", new() { ["txt_ItemCode"] = code, ["dd_Warehouse"] = warehouse }), "InventoryGrid").Single();

    /// <summary>
    /// A product is made first, so the new warehouse has at least one product to get an Inventory
    /// row for.
    /// </summary>
    [Fact]
    public void WarehouseIsAddedWithAnInventoryRowForEveryProduct()
    {
        var b = app.Admin();
        Product(b, Unique("WP"));
        var name = Unique("Depot");
        // "on" is the value a checked box posts.
        var page = b.Post(b.Get("AddEditWarehouse.aspx"), "btn_AddWarehouse", new() { ["tb_Location"] = name, ["chkHQ"] = "on" });
        Assert.Equal("Warehouse Added", page.Alert);
        Assert.Contains(page.Rows("WarehousesGrid"), r => r.Contains(name));
        var id = Convert.ToInt64(app.Scalar("SELECT ID FROM Tbl_Warehouse WHERE Location = @l", ("@l", name)));
        // The check box sets IsHQ, while IsProductionFacility stays 0.
        Assert.Equal(1L, app.Scalar("SELECT IsHQ FROM Tbl_Warehouse WHERE ID = @i", ("@i", id)));
        Assert.Equal(0L, app.Scalar("SELECT IsProductionFacility FROM Tbl_Warehouse WHERE ID = @i", ("@i", id)));
        // Adding a warehouse creates one Tbl_Inventory row for each product.
        Assert.Equal(app.Scalar("SELECT COUNT(*) FROM Tbl_Products"), app.Scalar("SELECT COUNT(*) FROM Tbl_Inventory WHERE WarehouseID = @i", ("@i", id)));
        // An empty location is refused by alert.
        Assert.Equal("Enter Location", b.Post(page, "btn_AddWarehouse", new() { ["tb_Location"] = "" }).Alert);
    }

    /// <summary>
    /// Eleven products share a prefix and an alert count of 5, and only P00 gets stock.
    /// </summary>
    [Fact]
    public void InventoryIsSearchedSortedPagedColouredAndExported()
    {
        var b = app.Admin();
        var prefix = Unique("I");
        var store = Warehouse(b, Unique("Shelf"));
        for (int i = 0; i < 11; i++) Product(b, prefix + "P" + i.ToString("00"), "5");
        Adjust(b, store, (prefix + "P00", 10));                         // above its alert count of 5: not red

        var page = b.Get("Inventory.aspx");
        // Exporting before any search is refused.
        Assert.Equal("No Results to Export, Search for Items, then Click Export", b.Post(page, "btnExportToExcel").Alert);
        // Searching by prefix and warehouse finds 11 matches, shown 10 per page.
        page = b.Post(page, "btn_Search", new() { ["txt_ItemCode"] = prefix, ["dd_Warehouse"] = store });
        Assert.Equal(10, DataRows(page, "InventoryGrid").Count);
        // Style returns the inline style of the first table row holding the code, or an empty
        // string when the row has none.
        string Style(Page p, string code) => p.Doc.QuerySelectorAll("#InventoryGrid tr").First(tr => tr.TextContent.Contains(code)).GetAttribute("style") ?? "";
        Assert.DoesNotContain("Red", Style(page, prefix + "P00"));
        // P01 has no stock, which is below its alert count of 5, so its row is red.
        Assert.Contains("color:Red", Style(page, prefix + "P01"));
        // Cell 1 is the code and cell 10 the Physical Amount, here the 10 adjusted in.
        Assert.Equal("10", DataRows(page, "InventoryGrid").Single(r => r[1] == prefix + "P00")[10]);

        // The second click on Code sorts descending and puts P10 first; page 2 then holds the one
        // remaining row.
        page = b.ClickLink(page, "Code", "InventoryGrid");
        page = b.ClickLink(page, "Code", "InventoryGrid");                 // descending
        Assert.Equal(prefix + "P10", DataRows(page, "InventoryGrid")[0][1]);
        page = b.ClickLink(page, "2", "InventoryGrid");
        Assert.Single(DataRows(page, "InventoryGrid"));

        // Export answers with an Excel content type, and its body, read as UTF-16, contains the
        // codes.
        var file = b.Post(page, "btnExportToExcel");
        Assert.Equal("application/vnd.ms-excel", file.ContentType);
        Assert.Contains(prefix + "P", System.Text.Encoding.Unicode.GetString(file.Body));

        // A description matching one product, with no warehouse chosen, gives one row per
        // warehouse.
        page = b.Post(b.Get("Inventory.aspx"), "btn_Search", new() { ["txtDesc"] = "item " + prefix + "P03" });
        Assert.Equal(app.Scalar("SELECT COUNT(*) FROM Tbl_Warehouse"), (long)DataRows(page, "InventoryGrid").Count);

        // Each button on Inventory must lead to its page, checked by the path of the URL the post
        // ends on.
        foreach (var (button, target) in new[] { ("toLanding", "Landing"), ("toAdjustments", "InventoryAdjustment"), ("toTransfers", "InventoryTransfer"),
                     ("AddWarehouse", "AddEditWarehouse"), ("toMaterials", "Materials"), ("btnLoans", "Loans"), ("btnReturns", "Returns") })
            Assert.EndsWith("/" + target + ".aspx", b.Post(b.Get("Inventory.aspx"), button).Url.AbsolutePath);
    }

    /// <summary>
    /// The button adds the missing Inventory rows and reports, comma-separated, the codes it added
    /// and those that already existed. Afterwards no warehouse and product pair lacks a row.
    /// </summary>
    [Fact]
    public void AddEntryToInventoryTableListsWhatItAddedAndWhatExisted()
    {
        var b = app.Admin();
        var code = Unique("E");
        Product(b, code);
        var page = b.Post(b.Get("Inventory.aspx"), "btnAddEntryToInventoryTable");
        Assert.Equal("Inventory Updated", page.Alert);
        Assert.Contains("New Added Entries: ", page.Value("txtInventoryEntryStatus"));
        Assert.Contains("Already Exists: ", page.Value("txtInventoryEntryStatus"));
        Assert.Contains(code + ",", page.Value("txtInventoryEntryStatus"));
        Assert.Equal(0L, app.Scalar("SELECT COUNT(*) FROM Tbl_Warehouse W, Tbl_Products P WHERE NOT EXISTS (SELECT 1 FROM Tbl_Inventory I WHERE I.WarehouseID = W.ID AND I.ItemNo = P.ID)"));
    }

    /// <summary>
    /// Four units adjusted into a new warehouse must show in the detail row as both Adjusted and
    /// Physical Amount.
    /// </summary>
    [Fact]
    public void InventoryDetailShowsOneRowWithItsWarehouseAndCounters()
    {
        var b = app.Admin();
        var code = Unique("V");
        var name = Unique("Bay");
        var store = Warehouse(b, name);
        Product(b, code);
        Adjust(b, store, (code, 4));
        var page = b.Post(b.Get("Inventory.aspx"), "btn_Search", new() { ["txt_ItemCode"] = code, ["dd_Warehouse"] = store });
        // The View button's name is read from the grid and posted as the button pressed.
        page = b.Post(page, page.Doc.QuerySelector("#InventoryGrid input[value='View']")!.GetAttribute("name"));
        Assert.Contains("InventoryDetail.aspx?ID=", page.Url.PathAndQuery);
        // Row 1 of the detail grid holds the warehouse name, the code and the description, then
        // the counters, where 4 appears as adjusted and as physical and every other counter is 0.
        Assert.Equal(new List<string> { name, code, "Stock item " + code, "0", "0", "0", "0", "4", "0", "4", "0" }, page.Rows("InventoryDetailGrid")[1]);
        Assert.EndsWith("/Inventory.aspx", b.Post(page, "btn_ToInventory").Url.AbsolutePath);
    }

    /// <summary>
    /// Lines for a (10) and c (5) are entered, a is removed and added back at 12, and the
    /// adjustment is completed once.
    /// </summary>
    [Fact]
    public void AdjustmentIsMadeWithLinesAddedDeletedAndCompleted()
    {
        var b = app.Admin();
        var store = Warehouse(b, Unique("Adj"));
        var (a, c) = (Unique("A"), Unique("A"));
        Product(b, a);
        Product(b, c);
        var page = AdjustmentLines(b, store, (a, 10), (c, 5));
        // The grid holds the header plus two lines.
        Assert.Equal(3, page.Rows("DetailsGrid").Count);
        page = b.ClickLink(page, "Delete", "DetailsGrid");                 // drops a's line
        Assert.Equal(c, page.Rows("DetailsGrid")[1][2]);
        // Looking a up again fills in its description.
        page = b.Post(page, "btn_Lookup", new() { ["tb_ItemNo"] = a });
        Assert.Equal("Stock item " + a, page.Value("tb_Description"));
        var lines = b.Post(page, "btn_AdjustItem", new() { ["tb_ItemQuantity"] = "12", ["tb_headerComments"] = "found" });
        page = b.Post(lines, "btnCompleteAdjustments");
        Assert.Equal("Adjustment Completed", page.Alert);
        // Posting Complete again, from the new page or from the earlier page of lines, is refused.
        // Nothing is written twice, as the detail count of 2 below shows.
        Assert.Equal("Adjustment just completed", b.Post(page, "btnCompleteAdjustments").Alert);
        Assert.Equal("Adjustment just completed", b.Post(lines, "btnCompleteAdjustments").Alert);   // a refresh resubmits the earlier post

        // The header is found through a's detail row.
        var header = Convert.ToInt64(app.Scalar("SELECT HeaderID FROM Tbl_AdjustmentDetail WHERE Code = @c", ("@c", a)));
        Assert.Equal(long.Parse(store), app.Scalar("SELECT WarehouseID FROM Tbl_AdjustmentHeader WHERE ID = @h", ("@h", header)));
        Assert.Equal(2L, app.Scalar("SELECT COUNT(*) FROM Tbl_AdjustmentDetail WHERE HeaderID = @h", ("@h", header)));
        // The comments typed with a line are stored as its Why.
        Assert.Equal("found", app.Scalar("SELECT Why FROM Tbl_AdjustmentDetail WHERE Code = @c", ("@c", a)));

        // Taking 2 off a gives Adjusted 12 - 2 = 10 and Physical Amount 10, while c stays at 5.
        Adjust(b, store, (a, -2));
        var row = InventoryRow(b, a, store);
        Assert.Equal(("10", "10"), (row[8], row[10]));                       // Adjusted, Physical Amount
        Assert.Equal("5", InventoryRow(b, c, store)[10]);
    }

    /// <summary>
    /// With 2 in stock, a line of -3 would go below zero and is refused at Add.
    /// </summary>
    [Fact]
    public void AdjustmentBelowZeroIsRefused()
    {
        var b = app.Admin();
        var store = Warehouse(b, Unique("Low"));
        var code = Unique("Z");
        Product(b, code);
        Adjust(b, store, (code, 2));
        var page = AdjustmentLines(b, store, (code, -3));
        Assert.Equal("Entered quantity is not available for Adjusting in selected Warehouse", page.Alert);
        Assert.Empty(page.Rows("DetailsGrid"));
        // A fractional quantity is refused, and the stock stays at 2.
        Assert.Equal("Enter valid Quantity", b.Post(page, "btn_AdjustItem", new() { ["tb_ItemQuantity"] = "2.5" }).Alert);
        Assert.Equal("2", InventoryRow(b, code, store)[10]);
    }

    /// <summary>
    /// One adjustment of 3 for each of 11 codes, then ten adjustments of -1 for codes 0 to 9, make
    /// 11 headers for the warehouse.
    /// </summary>
    [Fact]
    public void AdjustmentsAreSearchedSelectedSortedAndPaged()
    {
        var b = app.Admin();
        var name = Unique("Search");
        var store = Warehouse(b, name);
        var prefix = Unique("S");
        var codes = Enumerable.Range(0, 11).Select(i => prefix + "P" + i.ToString("00")).ToArray();
        foreach (var code in codes) Product(b, code);
        Assert.Equal("Adjustment Completed", Adjust(b, store, codes.Select(c => (c, 3)).ToArray()).Alert);
        for (int i = 0; i < 10; i++) Adjust(b, store, (codes[i], -1));

        var page = b.Post(b.Get("InventoryAdjustment.aspx"), "btn_Search", new() { ["dd_Warehouse"] = store });
        // Page 1 holds 10 of the 11 headers, each showing the warehouse name and the admin in
        // cells 3 and 4.
        Assert.Equal(10, DataRows(page, "AdjustmentHeaderGrid").Count);
        Assert.All(DataRows(page, "AdjustmentHeaderGrid"), r => Assert.Equal((name, "Admin Admin"), (r[3], r[4])));
        page = b.ClickLink(page, "Adjustment Number", "AdjustmentHeaderGrid");
        page = b.ClickLink(page, "Adjustment Number", "AdjustmentHeaderGrid");     // descending
        // Cell 1 is the adjustment number; after two clicks the numbers run in descending order.
        var ids = DataRows(page, "AdjustmentHeaderGrid").Select(r => int.Parse(r[1])).ToList();
        Assert.Equal(ids.OrderByDescending(i => i), ids);
        // Page 2 holds the lowest-numbered header, the 11-line adjustment.
        page = b.ClickLink(page, "2", "AdjustmentHeaderGrid");
        Assert.Single(DataRows(page, "AdjustmentHeaderGrid"));                       // the 11-line adjustment

        page = b.ClickLink(page, "Select", "AdjustmentHeaderGrid");
        // Its 11 lines page as 10 and 1, with codes in cell 3 sorted descending after two clicks.
        Assert.Equal(10, DataRows(page, "AdjustmentDetailGrid").Count);
        page = b.ClickLink(page, "Code", "AdjustmentDetailGrid");
        page = b.ClickLink(page, "Code", "AdjustmentDetailGrid");                   // descending
        Assert.Equal(codes[10], DataRows(page, "AdjustmentDetailGrid")[0][3]);
        page = b.ClickLink(page, "2", "AdjustmentDetailGrid");
        Assert.Equal(codes[0], DataRows(page, "AdjustmentDetailGrid").Single()[3]);

        var today = DateTime.Now.ToString("yyyy-MM-dd");
        var tomorrow = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
        // Code 10 appears only in the first adjustment, whose comments begin with "count", so all
        // filters together match one header; the range from today to tomorrow includes it.
        page = b.Post(b.Get("InventoryAdjustment.aspx"), "btn_Search", new()
        {
            ["txtItemNo"] = codes[10], ["txtItemDesc"] = "item " + prefix, ["txtWhy"] = "count", ["ddEmployee"] = "1", ["txtStartDate"] = today, ["txtEndDate"] = tomorrow,
        });
        Assert.Single(DataRows(page, "AdjustmentHeaderGrid"));
        // A start date of tomorrow excludes everything made today.
        Assert.Empty(DataRows(b.Post(page, "btn_Search", new() { ["txtItemNo"] = codes[10], ["txtStartDate"] = tomorrow }), "AdjustmentHeaderGrid"));
    }

    /// <summary>
    /// Ten of each code sit in the from warehouse. A line of 11 is refused, then 4 of a and 2 of c
    /// are added, and a is removed and added again.
    /// </summary>
    [Fact]
    public void TransferIsMadeAndBothWarehousesShowTheMove()
    {
        var b = app.Admin();
        var (from, to) = (Warehouse(b, Unique("From")), Warehouse(b, Unique("To")));
        var (a, c) = (Unique("T"), Unique("T"));
        Product(b, a);
        Product(b, c);
        Adjust(b, from, (a, 10), (c, 10));

        var page = TransferLines(b, from, to, (a, 11));
        Assert.Equal("Entered quantity is not available for transfer from selected Warehouse", page.Alert);
        // The page still has a looked up, so only the quantity is posted.
        page = b.Post(page, "btnAdd", new() { ["tb_ItemQuantity"] = "4" });
        page = b.Post(page, "btnLookup", new() { ["tb_ItemCode"] = c });
        page = b.Post(page, "btnAdd", new() { ["tb_ItemQuantity"] = "2" });
        page = b.ClickLink(page, "Delete", "DetailsGrid");                 // drops a's line
        Assert.Equal(c, page.Rows("DetailsGrid")[1][2]);
        page = b.Post(page, "btnLookup", new() { ["tb_ItemCode"] = a });
        page = b.Post(page, "btnAdd", new() { ["tb_ItemQuantity"] = "4" });
        Assert.Equal(3, page.Rows("DetailsGrid").Count);
        // Completing without comments is refused.
        Assert.Equal("Enter Comments", b.Post(page, "btnCompletetransfer").Alert);
        Assert.Equal("Transfer Completed", b.Post(page, "btnCompletetransfer", new() { ["tb_Comments"] = "restock" }).Alert);
        // Posting the completed page again is refused.
        Assert.Equal("Transfer Just Completed, Load Items to do a new Transfer",
            b.Post(page, "btnCompletetransfer", new() { ["tb_Comments"] = "restock" }).Alert);   // a refresh resubmits the earlier post

        var header = Convert.ToInt64(app.Scalar("SELECT HeaderID FROM Tbl_TransferDetail WHERE Code = @c", ("@c", a)));
        Assert.Equal("restock", app.Scalar("SELECT Comments FROM Tbl_TransferHeader WHERE ID = @h", ("@h", header)));
        Assert.Equal(2L, app.Scalar("SELECT COUNT(*) FROM Tbl_TransferDetail WHERE HeaderID = @h", ("@h", header)));
        // a moved 4: the from warehouse shows Transfer Out 4 and Physical 10 - 4 = 6, and the to
        // warehouse shows Transfer In 4 and Physical 4. c moved 2, leaving 8 and 2.
        var (out_, in_) = (InventoryRow(b, a, from), InventoryRow(b, a, to));
        Assert.Equal(("4", "6"), (out_[6], out_[10]));                      // Transfer Out, Physical Amount
        Assert.Equal(("4", "4"), (in_[5], in_[10]));                        // Transfer In, Physical Amount
        Assert.Equal("8", InventoryRow(b, c, from)[10]);
        Assert.Equal("2", InventoryRow(b, c, to)[10]);
    }

    /// <summary>
    /// A transfer whose from and to warehouse are the same is refused both at Add, leaving the grid
    /// empty, and at Complete.
    /// </summary>
    [Fact]
    public void TransferToTheSameWarehouseIsRefused()
    {
        var b = app.Admin();
        var store = Warehouse(b, Unique("Same"));
        var code = Unique("Q");
        Product(b, code);
        Adjust(b, store, (code, 5));
        var page = TransferLines(b, store, store, (code, 1));
        Assert.Equal("From and To Warehouses cannot be same", page.Alert);
        Assert.Empty(page.Rows("DetailsGrid"));
        Assert.Equal("From and To Warehouses cannot be same", b.Post(page, "btnCompletetransfer", new() { ["tb_Comments"] = "x" }).Alert);
    }

    /// <summary>
    /// One bulk transfer of 2 of each of 11 codes, then ten single transfers of 1, make 11 headers
    /// between the same two warehouses.
    /// </summary>
    [Fact]
    public void TransfersAreSearchedSelectedSortedAndPaged()
    {
        var b = app.Admin();
        var (fromName, toName) = (Unique("Src"), Unique("Dst"));
        var (from, to) = (Warehouse(b, fromName), Warehouse(b, toName));
        var prefix = Unique("R");
        var codes = Enumerable.Range(0, 11).Select(i => prefix + "P" + i.ToString("00")).ToArray();
        foreach (var code in codes) Product(b, code);
        Adjust(b, from, codes.Select(c => (c, 5)).ToArray());
        Assert.Equal("Transfer Completed", b.Post(TransferLines(b, from, to, codes.Select(c => (c, 2)).ToArray()), "btnCompletetransfer", new() { ["tb_Comments"] = "bulk " + prefix }).Alert);
        for (int i = 0; i < 10; i++)
            b.Post(TransferLines(b, from, to, (codes[i], 1)), "btnCompletetransfer", new() { ["tb_Comments"] = "single " + prefix });

        var page = b.Post(b.Get("InventoryTransfer.aspx"), "btnSearch", new() { ["dd_WarehouseFrom"] = from, ["dd_WarehouseTo"] = to });
        // Cells 3, 4 and 5 show the from warehouse, the to warehouse and the admin.
        Assert.Equal(10, DataRows(page, "TransferHeaderGrid").Count);
        Assert.All(DataRows(page, "TransferHeaderGrid"), r => Assert.Equal((fromName, toName, "Admin Admin"), (r[3], r[4], r[5])));
        // Sorting by Comments puts "bulk" before "single", so the bulk transfer comes first.
        page = b.ClickLink(page, "Comments", "TransferHeaderGrid");
        Assert.Equal("bulk " + prefix, DataRows(page, "TransferHeaderGrid")[0][6]);
        // Page 2 holds the one remaining header.
        page = b.ClickLink(page, "2", "TransferHeaderGrid");
        Assert.Single(DataRows(page, "TransferHeaderGrid"));

        // Searching by its comments finds the bulk transfer, whose 11 lines page as 10 and 1 with
        // the code in cell 3.
        page = b.Post(b.Get("InventoryTransfer.aspx"), "btnSearch", new() { ["tb_Comments"] = "bulk " + prefix });
        page = b.ClickLink(page, "Select", "TransferHeaderGrid");
        Assert.Equal(10, DataRows(page, "TransferDetailGrid").Count);
        page = b.ClickLink(page, "Code", "TransferDetailGrid");
        page = b.ClickLink(page, "Code", "TransferDetailGrid");                     // descending
        Assert.Equal(codes[10], DataRows(page, "TransferDetailGrid")[0][3]);
        page = b.ClickLink(page, "2", "TransferDetailGrid");
        Assert.Equal(codes[0], DataRows(page, "TransferDetailGrid").Single()[3]);

        // DDProducts takes the option value for codes[10], found by its text. Only the bulk
        // transfer moved codes[10], so one header matches.
        var search = b.Get("InventoryTransfer.aspx");
        page = b.Post(search, "btnSearch", new()
        {
            ["DDProducts"] = ValueOf(search, "DDProducts", codes[10]), ["tb_ItemDesc"] = "item " + prefix, ["ddEmployee"] = "1",
            ["tb_DateStart"] = DateTime.Now.ToString("yyyy-MM-dd"), ["tb_dateEnd"] = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"),
        });
        Assert.Equal("bulk " + prefix, DataRows(page, "TransferHeaderGrid").Single()[6]);
    }
}
