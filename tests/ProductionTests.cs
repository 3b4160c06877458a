/*
 * Covers production orders, production entries with their report, and the receiving of goods
 * against released orders, all through a scripted admin browser and checked against the database
 * with small scalar helpers. Private helpers create products, employees and materials through
 * their own pages, each with a random suffix, so the tests work on fresh rows. The usual path is
 * MakeOrder, then ReleaseOrder, which adds each ordered quantity to QtyInTransit in the order's
 * warehouse, then receiving, which moves it into QtyReceive. Production entries add the quantity
 * made straight to QtyReceive. Several tests post a page twice, or from another session, to check
 * that repeated or stale submits are refused.
 */
using System.Text.RegularExpressions;
using Xunit;
using static PelneTo.Tests.Steps;

namespace PelneTo.Tests;

/// <summary>Production orders, production entries and their report; receiving against production orders.</summary>
[Collection("app")]
public class ProductionTests(AppFixture app)
{
    /// <summary>
    /// These are 8 hex characters from a new GUID, used to make codes, names and user names unique.
    /// </summary>
    static string U() => Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// Returns the scalar as text, with a null result turned into "". The helpers below compare
    /// against "" to show that a row was found.
    /// </summary>
    string Sql(string sql, params (string, object)[] args) => app.Scalar(sql, args)?.ToString() ?? "";
    /// <summary>
    /// Convert.ToInt64 turns a null scalar into 0.
    /// </summary>
    long Count(string sql, params (string, object)[] args) => Convert.ToInt64(app.Scalar(sql, args));
    /// <summary>
    /// The column name is put into the SQL text itself, while code and warehouse are parameters;
    /// the product is found by its Code through a subquery on Tbl_Products.
    /// </summary>
    long Stock(string column, string code, string warehouseId) => Convert.ToInt64(app.Scalar(
        $"SELECT {column} FROM Tbl_Inventory WHERE ItemNo=(SELECT ID FROM Tbl_Products WHERE Code=@c) AND WarehouseID=@w",
        ("@c", code), ("@w", warehouseId)));

    // ---- data made through the other pages, as a user would ----

    string Product(Browser b, string status = "InUse", string price = "2.50")
    {
        // The code is "P" plus the random suffix. Status and wholesale price default to InUse and
        // 2.50.
        var code = "P" + U();
        b.Post(b.Get("NewEditProduct.aspx?ID=-1"), "AddNew", new()
        {
            ["tb_Code"] = code, ["tb_Description"] = "Item " + code, ["txtMeasure"] = "pcs",
            ["txtWholesalePrice"] = price, ["DDStatus"] = status,
        });
        // Only the presence of the product row is checked, not the page's alert.
        Assert.NotEqual("", Sql("SELECT ID FROM Tbl_Products WHERE Code=@c", ("@c", code)));
        return code;
    }

    string Employee(Browser b, string salary)
    {
        var user = "e" + U();
        b.Post(b.Get("NewEditEmployee.aspx"), "AddNew", new()
        {
            ["tb_EmployeeFirstName"] = "Maker", ["tb_EmployeeLastName"] = user, ["tb_UserName"] = user,
            ["tb_Password"] = "pw", ["txtSalary"] = salary,
        });
        // The new employee is found by user name, and the ID comes back as text for the ddEmployee
        // value.
        var id = Sql("SELECT ID FROM Tbl_Employees WHERE UserName=@u", ("@u", user));
        Assert.NotEqual("", id);
        return id;
    }

    /// <summary>
    /// The material is found again by its unique description, and its CostID is the value the
    /// dd_Materials dropdown takes.
    /// </summary>
    string Material(Browser b, string cost)
    {
        var name = "M" + U();
        b.Post(b.Get("Materials.aspx"), "btn_AddMaterial", new() { ["txtDescription"] = name, ["txtUnit"] = "kg", ["txtCost"] = cost });
        var id = Sql("SELECT CostID FROM Tbl_CostLists WHERE Description=@d", ("@d", name));
        Assert.NotEqual("", id);
        return id;
    }

    /// <summary>Makes a production order on AddEditProductionOrder and returns its number.</summary>
    string MakeOrder(Browser b, string warehouseId, params (string Code, int Qty)[] lines)
    {
        // For each line, the code is looked up before Add so that the page knows which product the
        // quantity and notes belong to.
        var page = b.Get("AddEditProductionOrder.aspx?ID=-1");
        foreach (var (code, qty) in lines)
        {
            page = b.Post(page, "btnLookUp", new() { ["txtProductCode"] = code });
            page = b.Post(page, "btnAdd", new() { ["tb_ProductQuantity"] = qty.ToString(), ["txtNotes"] = "for " + code });
        }
        // The warehouse is posted only when the order is made.
        page = b.Post(page, "btnMakeProductionOrder", new() { ["dd_Warehouse"] = warehouseId });
        Assert.Equal("Products Ordered for Production", page.Alert);
        // The first run of digits in the label is taken as the order number.
        return Regex.Match(page.Text("LblCreatedPONumber"), @"\d+").Value;
    }

    /// <summary>
    /// Each search starts from a freshly loaded ProductionOrder page, so fields from an earlier
    /// search do not carry over.
    /// </summary>
    Page SearchOrders(Browser b, Dictionary<string, string?> fields) => b.Post(b.Get("ProductionOrder.aspx"), "btnSearch", fields);

    /// <summary>The name of a button inside a data row (0 = first data row) of a grid.</summary>
    static string RowButton(Page page, string grid, int row, string id) =>
        page.Doc.GetElementById(grid)!.QuerySelectorAll("tr")[row + 1].QuerySelector($"input[name$='{id}']")!.GetAttribute("name")!;

    /// <summary>
    /// row counts data rows, so +1 skips the header row. The button is the input whose name ends
    /// with id, and it counts as enabled when it has no disabled attribute.
    /// </summary>
    static bool RowButtonEnabled(Page page, string grid, int row, string id) =>
        !page.Doc.GetElementById(grid)!.QuerySelectorAll("tr")[row + 1].QuerySelector($"input[name$='{id}']")!.HasAttribute("disabled");

    /// <summary>
    /// Searching by the order number makes it the first data row. Its Release button is clicked,
    /// and the alert is returned, or "" when there is none.
    /// </summary>
    string ReleaseOrder(Browser b, string orderNo)
    {
        var page = SearchOrders(b, new() { ["txtProductionOrderNumber"] = orderNo });
        page = b.Post(page, RowButton(page, "ProductionHeaderGrid", 0, "btnRelease"));
        return page.Alert ?? "";
    }

    // ---- production orders ----

    [Fact]
    public void MakeProductionOrderFromTypedLines()
    {
        var b = app.Admin();
        var w = Warehouse(b);
        var (p1, p2, p3) = (Product(b), Product(b), Product(b));
        var page = b.Get("AddEditProductionOrder.aspx?ID=-1");
        // The warehouse just made must already be offered in the dropdown.
        Assert.Contains(page.Options("dd_Warehouse"), o => o.Value == w);
        foreach (var (code, qty) in new[] { (p1, 3), (p2, 5), (p3, 7) })
        {
            page = b.Post(page, "btnLookUp", new() { ["txtProductCode"] = code });
            Assert.Equal("Item " + code, page.Value("tb_ProductDescription"));
            Assert.Equal("pcs", page.Value("txtMeasure"));
            page = b.Post(page, "btnAdd", new() { ["tb_ProductQuantity"] = qty.ToString(), ["txtNotes"] = "note " + code });
        }
        // Three lines plus the header row give 4 rows.
        Assert.Equal(4, page.Rows("DetailsGrid").Count);
        // Data row 1 is p2's line, so deleting it leaves p1 and p3 in order.
        page = b.Post(page, RowButton(page, "DetailsGrid", 1, "btnDelete"));
        Assert.Equal(new[] { p1, p3 }, page.Rows("DetailsGrid").Skip(1).Select(r => r[2]));
        page = b.Post(page, "btnMakeProductionOrder", new() { ["dd_Warehouse"] = w });
        Assert.Equal("Products Ordered for Production", page.Alert);
        var no = Regex.Match(page.Text("LblCreatedPONumber"), @"\d+").Value;
        Assert.Equal("Pending", Sql("SELECT OrderState FROM Tbl_ProductionOrderHeader WHERE ID=@id", ("@id", no)));
        Assert.Equal(w, Sql("SELECT WarehouseID FROM Tbl_ProductionOrderHeader WHERE ID=@id", ("@id", no)));
        // The saved lines are read in DetailID order and joined as code:quantity:notes, which
        // shows that the deleted line was not stored and the others kept their order.
        Assert.Equal($"{p1}:3:note {p1},{p3}:7:note {p3}", Sql(
            "SELECT group_concat(Code || ':' || QuantityOrdered || ':' || Notes, ',') FROM (SELECT * FROM Tbl_ProductionOrderDetail WHERE HeaderID=@id ORDER BY DetailID)", ("@id", no)));
        // a second click on the same page makes no second order
        page = b.Post(page, "btnMakeProductionOrder");
        Assert.Equal("Products Ordered for Production already", page.Alert);
    }

    [Fact]
    public void DiscontinuedProductIsRefusedOnLookUp()
    {
        var b = app.Admin();
        // A discontinued product is refused at lookup.
        var code = Product(b, status: "Discontinued");
        var page = b.Post(b.Get("AddEditProductionOrder.aspx?ID=-1"), "btnLookUp", new() { ["txtProductCode"] = code });
        Assert.Equal("Product Discontinued", page.Alert);
        // The hidden product ID stays at -1, so the following Add has no product and gives its own
        // alert.
        Assert.Equal("-1", page.Value("HiddenProductID"));
        page = b.Post(page, "btnAdd", new() { ["tb_ProductQuantity"] = "2" });
        Assert.Equal("Product ID not available", page.Alert);
    }

    [Fact]
    public void ProductionOrderWithNoLinesMakesNothing()
    {
        var b = app.Admin();
        var w = Warehouse(b);
        // Comparing header counts before and after shows that no empty order was written, and the
        // label stays empty.
        var before = Count("SELECT count(*) FROM Tbl_ProductionOrderHeader");
        var page = b.Post(b.Get("AddEditProductionOrder.aspx?ID=-1"), "btnMakeProductionOrder", new() { ["dd_Warehouse"] = w });
        Assert.Equal("", page.Text("LblCreatedPONumber"));
        Assert.Equal(before, Count("SELECT count(*) FROM Tbl_ProductionOrderHeader"));
    }

    [Fact]
    public void SearchOrdersViewLinesAndExport()
    {
        var b = app.Admin();
        var w = Warehouse(b);
        var (p1, p2) = (Product(b), Product(b));
        var no = MakeOrder(b, w, (p1, 2), (p2, 9));
        // The requester stored on the header and the warehouse Location are read back so they can
        // be matched against the grid cells.
        var requester = Sql("SELECT EmployeeName FROM Tbl_ProductionOrderHeader WHERE ID=@id", ("@id", no));
        var location = Sql("SELECT Location FROM Tbl_Warehouse WHERE ID=@id", ("@id", w));

        // The search combines number, status and the first three letters of the requester, and
        // exactly one row must match.
        var page = SearchOrders(b, new() { ["txtProductionOrderNumber"] = no, ["DDStatus"] = "Pending", ["tb_RequestedBy"] = requester[..3] });
        var rows = page.Rows("ProductionHeaderGrid");
        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { no, requester, location }, rows[1].Skip(1).Take(3));
        Assert.Equal("Pending", rows[1][7]);
        // p2[2..] drops the "P" and the first suffix character, so a partial code still finds the
        // order.
        page = SearchOrders(b, new() { ["txtItemNo"] = p2[2..] });
        Assert.Equal(no, page.Rows("ProductionHeaderGrid")[1][1]);
        Assert.Equal(2, page.Rows("ProductionHeaderGrid").Count);
        // With status Closed, the pending order is filtered out and the grid yields no rows at
        // all, not even a header.
        Assert.Empty(SearchOrders(b, new() { ["txtProductionOrderNumber"] = no, ["DDStatus"] = "Closed" }).Rows("ProductionHeaderGrid"));
        // An order number with letters is refused with an alert.
        Assert.Equal("Enter valid Production Order Number", SearchOrders(b, new() { ["txtProductionOrderNumber"] = "abc" }).Alert);

        page = SearchOrders(b, new() { ["txtProductionOrderNumber"] = no });
        page = b.Post(page, RowButton(page, "ProductionHeaderGrid", 0, "btnViewOrderDetails"));
        Assert.Contains("Production Order Number  " + no, page.Text("DetailsGrid"));
        // Only rows with 7 cells are kept, which leaves out rows of other widths such as the one
        // showing the order number; Skip(1) then drops the column header.
        var lines = page.Rows("DetailsGrid").Where(r => r.Count == 7).Skip(1).ToList();
        Assert.Equal(new[] { (p1, "2"), (p2, "9") }, lines.Select(r => (r[1], r[5])));
        page = b.ClickLink(page, "Quantity", "DetailsGrid");
        // After two clicks on Quantity, p2 (9) comes before p1 (2), so the second click sorts in
        // descending order.
        page = b.ClickLink(page, "Quantity", "DetailsGrid");
        Assert.Equal(new[] { p2, p1 }, page.Rows("DetailsGrid").Where(r => r.Count == 7).Skip(1).Select(r => r[1]));

        var file = b.Post(page, "btnExportToExcel");
        Assert.Equal("application/vnd.ms-excel", file.ContentType);
        // The export body is decoded as UTF-16 before the product codes are looked for in it.
        var text = System.Text.Encoding.Unicode.GetString(file.Body);
        Assert.Contains(p1, text);
        Assert.Contains(p2, text);
        // Exporting straight after a search, without viewing an order's lines, is refused with an
        // alert.
        Assert.Contains("No Results to Export", b.Post(SearchOrders(b, new() { ["txtProductionOrderNumber"] = no }), "btnExportToExcel").Alert);
    }

    [Fact]
    public void ReleaseAddsEachLineToInTransitOfItsWarehouseThenClose()
    {
        var b = app.Admin();
        // A second warehouse checks that release changes only the order's own warehouse.
        var (w, other) = (Warehouse(b), Warehouse(b));
        var (p1, p2) = (Product(b), Product(b));
        var no = MakeOrder(b, w, (p1, 4), (p2, 6));
        Assert.Equal("Order Has Been Released", ReleaseOrder(b, no));
        // Quantity in transit equals the ordered 4 and 6.
        Assert.Equal((4L, 6L), (Stock("QtyInTransit", p1, w), Stock("QtyInTransit", p2, w)));
        Assert.Equal((0L, 0L), (Stock("QtyInTransit", p1, other), Stock("QtyInTransit", p2, other)));
        Assert.Equal("Released", Sql("SELECT OrderState FROM Tbl_ProductionOrderHeader WHERE ID=@id", ("@id", no)));

        var page = SearchOrders(b, new() { ["txtProductionOrderNumber"] = no });
        // Once an order is released, Release is disabled and Close is enabled.
        Assert.False(RowButtonEnabled(page, "ProductionHeaderGrid", 0, "btnRelease"));
        Assert.True(RowButtonEnabled(page, "ProductionHeaderGrid", 0, "btnClose"));
        page = b.Post(page, RowButton(page, "ProductionHeaderGrid", 0, "btnClose"));
        Assert.Equal("Order Closed", page.Alert);
        Assert.Equal("Closed", page.Rows("ProductionHeaderGrid")[1][7]);
        Assert.Equal("Closed", Sql("SELECT OrderState FROM Tbl_ProductionOrderHeader WHERE ID=@id", ("@id", no)));
        // Closing an order sets both its state and a closing date.
        Assert.NotEqual("", Sql("SELECT ClosedDate FROM Tbl_ProductionOrderHeader WHERE ID=@id", ("@id", no)));
    }

    [Fact]
    public void SortAndPageOrdersKeepTheirButtons()
    {
        var b = app.Admin();
        var w = Warehouse(b);
        var p = Product(b);
        // Six orders of one product with quantities 1 to 6 are one more than a grid page of five.
        var orders = Enumerable.Range(1, 6).Select(i => MakeOrder(b, w, (p, i))).ToList();
        // Only the oldest order is released, so its buttons differ from the rest.
        Assert.Equal("Order Has Been Released", ReleaseOrder(b, orders[0]));

        var page = SearchOrders(b, new() { ["txtItemNo"] = p });
        // The first click on Order Number sorts ascending and shows the five oldest. Each row's
        // buttons follow its own order's state: row 0 is the released orders[0] and row 1 is
        // pending.
        page = b.ClickLink(page, "Order Number", "ProductionHeaderGrid");
        Assert.Equal(orders.Take(5), page.Rows("ProductionHeaderGrid").Skip(1).Take(5).Select(r => r[1]));
        Assert.False(RowButtonEnabled(page, "ProductionHeaderGrid", 0, "btnRelease"));
        Assert.True(RowButtonEnabled(page, "ProductionHeaderGrid", 0, "btnClose"));
        Assert.True(RowButtonEnabled(page, "ProductionHeaderGrid", 1, "btnRelease"));
        // The second click reverses the sort, so the newest, orders[5], comes first.
        page = b.ClickLink(page, "Order Number", "ProductionHeaderGrid");
        Assert.Equal(orders[5], page.Rows("ProductionHeaderGrid")[1][1]);
        // Under the descending sort, page 2 holds only orders[0], and it still shows as released,
        // so paging keeps each row's button state.
        page = b.ClickLink(page, "2", "ProductionHeaderGrid");
        Assert.Equal(new[] { orders[0] }, page.Rows("ProductionHeaderGrid").Where(r => r.Count == 10).Skip(1).Select(r => r[1]));
        Assert.False(RowButtonEnabled(page, "ProductionHeaderGrid", 0, "btnRelease"));
        Assert.True(RowButtonEnabled(page, "ProductionHeaderGrid", 0, "btnClose"));
        // Back on page 1, orders[5] is pending, so Release is enabled and Close is disabled.
        page = b.ClickLink(page, "1", "ProductionHeaderGrid");
        Assert.Equal(orders[5], page.Rows("ProductionHeaderGrid")[1][1]);
        Assert.True(RowButtonEnabled(page, "ProductionHeaderGrid", 0, "btnRelease"));
        Assert.False(RowButtonEnabled(page, "ProductionHeaderGrid", 0, "btnClose"));
    }

    [Fact]
    public void ProductionOrderNavigation()
    {
        var b = app.Admin();
        // Each button is pressed on a freshly loaded ProductionOrder page and must lead to its
        // target screen.
        foreach (var (button, target) in new[] {
            ("btnAddProductionOrder", "AddEditProductionOrder.aspx"), ("btnViewCustomerOrders", "CustomerOrders.aspx"),
            ("btnMakeProductionOrderBasedOnCustomerOrders", "ProductionOrderBasedOnCustomerOrder.aspx"),
            ("btnListOfProductionEntries", "ProductionEntries.aspx"), ("toLanding", "Landing.aspx") })
            Assert.EndsWith("/Screens/" + target, b.Post(b.Get("ProductionOrder.aspx"), button).Url.AbsolutePath);
        Assert.EndsWith("/Screens/ProductionOrder.aspx", b.Post(b.Get("AddEditProductionOrder.aspx"), "toOrders").Url.AbsolutePath);
    }

    [Fact]
    public void ProductionOrderFromOpenCustomerOrderLines()
    {
        var b = app.Admin();
        var w = Warehouse(b);
        var (p1, p2) = (Product(b), Product(b));
        // a customer orders both products through the customer pages
        var user = "c" + U();
        // A customer on the WholesalePrice list is made here. The customer then logs in from the
        // price list page in a separate browser, c.
        b.Post(b.Get("NewEditContact.aspx?ID=-1"), "AddNew", new()
        {
            ["tb_ContactFirstName"] = "Cust", ["tb_ContactLastName"] = user, ["txtuserName"] = user, ["txtPassword"] = "pw",
            ["dd_PriceList"] = "WholesalePrice",
        });
        var c = app.NewBrowser();
        c.Post(c.Get("CustomerPriceList.aspx"), "btn_LogIn", new() { ["tb_UserName"] = user, ["tb_Password"] = "pw" });
        // Adds each line on its product's order form and then places the order, returning the
        // alert. cart is only set inside the loop, so this expects at least one line.
        string? Place(params (string Code, int Qty)[] lines)
        {
            Page cart = null!;
            foreach (var (code, qty) in lines)
            {
                cart = c.Get("CustomerOrderForm.aspx?ID=" + Sql("SELECT ID FROM Tbl_Products WHERE Code=@c", ("@c", code)));
                cart = c.Post(cart, "btnAddToOrder", new() { ["txtQuantity"] = qty.ToString() });
            }
            return c.Post(cart, "btnPlaceOrder").Alert;
        }
        Assert.Equal("Yours Orders are Placed", Place((p1, 5), (p2, 3)));
        const string openLines = "SELECT count(*) FROM Tbl_CustomerOrderDetail WHERE Code IN (@a,@b) AND ProductionOrderStatus=@s";
        // Both newly placed lines start as NotOrderedYet.
        Assert.Equal(2, Count(openLines, ("@a", p1), ("@b", p2), ("@s", "NotOrderedYet")));

        var page = b.Get("ProductionOrderBasedOnCustomerOrder.aspx");
        // Asking for items before a warehouse is chosen is refused.
        Assert.Equal("Select Warehouse", b.Post(page, "btnGetItemsToOrder").Alert);
        page = b.Post(page, fields: new() { ["DDWarehouse"] = w }, eventTarget: "DDWarehouse");
        page = b.Post(page, "btnGetItemsToOrder");
        var rows = page.Rows("OrderVsInventoryGrid");
        // Column 6 of p1's row shows the quantity to make, 5 here; column 2 of p2's row shows 3.
        Assert.Equal("5", rows.Single(r => r[1] == p1)[6]);
        Assert.Equal("3", rows.Single(r => r[1] == p2)[2]);
        // lines placed after the list was loaded are not in it, so they stay open
        var p3 = Product(b);
        Assert.Equal("Yours Orders are Placed", Place((p1, 2), (p3, 1)));
        page = b.Post(page, "btnMakeProductionOrder");
        Assert.Equal("Production Order has been Created", page.Alert);
        // The order number is the first run of digits in the status label.
        var no = Regex.Match(page.Text("LblProductionOrderStatus"), @"\d+").Value;
        Assert.Equal("Pending", Sql("SELECT OrderState FROM Tbl_ProductionOrderHeader WHERE ID=@id", ("@id", no)));
        Assert.Equal("5", Sql("SELECT QuantityOrdered FROM Tbl_ProductionOrderDetail WHERE HeaderID=@id AND Code=@c", ("@id", no), ("@c", p1)));
        Assert.Equal("3", Sql("SELECT QuantityOrdered FROM Tbl_ProductionOrderDetail WHERE HeaderID=@id AND Code=@c", ("@id", no), ("@c", p2)));
        // The 5 of p1 taken into this order are reserved for sale in the chosen warehouse.
        Assert.Equal(5L, Stock("QtyReservedForSale", p1, w));
        // The two lines that were loaded into the list move to OrderedOrAvailable, while the two
        // placed later, p1 2 and p3 1, stay NotOrderedYet.
        Assert.Equal(2, Count(openLines, ("@a", p1), ("@b", p2), ("@s", "OrderedOrAvailable")));
        Assert.Equal(2, Count(openLines, ("@a", p1), ("@b", p3), ("@s", "NotOrderedYet")));
        // A second click on the same page makes no second order.
        Assert.Equal("Production Order Created already", b.Post(page, "btnMakeProductionOrder").Alert);

        // 5 reserved, none on hand, 6 in transit: only the 2 newly ordered are to be made
        Assert.Equal("Order Has Been Released", ReleaseOrder(b, MakeOrder(b, w, (p1, 6))));
        // A fresh page with the warehouse chosen loads the list again, and it now includes the
        // open p1 line of 2.
        page = b.Post(b.Post(b.Get("ProductionOrderBasedOnCustomerOrder.aspx"), fields: new() { ["DDWarehouse"] = w }, eventTarget: "DDWarehouse"), "btnGetItemsToOrder");
        Assert.Equal("2", page.Rows("OrderVsInventoryGrid").Single(r => r[1] == p1)[6]);
    }

    // ---- production entries ----

    /// <summary>Saves one run (no materials) as a new entry and returns the entry number.</summary>
    string NewEntry(Browser b, string warehouseId, string code, int qty)
    {
        // The lookup sets the product before the entry is saved, and the new entry number is read
        // from HiddenEntryID.
        var page = b.Get("AddEditProductionEntry.aspx?ID=-1");
        page = b.Post(page, "btnLookUp", new() { ["txtCode"] = code });
        page = b.Post(page, "btnAddNewProductionEntry", new() { ["dd_Warehouse"] = warehouseId, ["txtNumberOfProducts"] = qty.ToString() });
        Assert.Equal("Production Entry Details Saved", page.Alert);
        return page.Value("HiddenEntryID")!;
    }

    [Fact]
    public void EntryOpenedWithIdZeroIsSavedAsANewEntry()
    {
        var b = app.Admin();
        var (w, p) = (Warehouse(b), Product(b));
        // A page opened with ID=0 is saved as a new entry whose run carries the looked-up code.
        var page = b.Post(b.Get("AddEditProductionEntry.aspx?ID=0"), "btnLookUp", new() { ["txtCode"] = p });
        page = b.Post(page, "btnAddNewProductionEntry", new() { ["dd_Warehouse"] = w, ["txtNumberOfProducts"] = "2" });
        Assert.Equal("Production Entry Details Saved", page.Alert);
        Assert.Equal(p, Sql("SELECT Code FROM Tbl_ProductionEntryHeader WHERE EntryID=@e", ("@e", page.Value("HiddenEntryID")!)));
    }

    [Fact]
    public void RecordRunsWithMaterialsAndLabour()
    {
        var b = app.Admin();
        var w = Warehouse(b);
        var (p1, p2) = (Product(b), Product(b));
        // The employee's salary of 12.5 later shows up as the hourly cost.
        var emp = Employee(b, "12.5");
        var (m1, m2) = (Material(b, "2"), Material(b, "3"));
        var stockBefore = Stock("QtyReceive", p1, w);

        var page = b.Get("AddEditProductionEntry.aspx?ID=-1");
        page = b.Post(page, "btnLookUp", new() { ["txtCode"] = p1 });
        Assert.Equal("Item " + p1, page.Value("txtDescription"));
        // Choosing the employee fills txtCostPerHour from that employee's salary.
        page = b.Post(page, fields: new() { ["ddEmployee"] = emp }, eventTarget: "ddEmployee");
        Assert.Equal(12.5m, decimal.Parse(page.Value("txtCostPerHour")!));
        // The material add button is named txtAddMaterial. This adds 4 of the material costing 2
        // and 2 of the material costing 3.
        page = b.Post(page, "txtAddMaterial", new() { ["dd_Materials"] = m1, ["txtMaterialQuantity"] = "4" });
        page = b.Post(page, "txtAddMaterial", new() { ["dd_Materials"] = m2, ["txtMaterialQuantity"] = "2" });
        // Column 8 holds quantity times cost: 4 × 2 = 8 and 2 × 3 = 6. SkipLast(1) drops the
        // footer row.
        Assert.Equal(new[] { 8m, 6m }, page.Rows("MaterialsGrid").Skip(1).SkipLast(1).Select(r => decimal.Parse(r[8])));
        // edit the first line's actual quantity, delete the second
        page = b.ClickLink(page, "Edit", "MaterialsGrid");
        // In edit mode, the first text input of data row 1 is the actual quantity box.
        var qtyBox = page.Doc.GetElementById("MaterialsGrid")!.QuerySelectorAll("tr")[1].QuerySelectorAll("input[type=text]")[0].GetAttribute("name")!;
        page = b.ClickLink(page, "Update", "MaterialsGrid", new() { [qtyBox] = "5" });
        // After the update to 5, the line costs 5 × 2 = 10.
        Assert.Equal(10m, decimal.Parse(page.Rows("MaterialsGrid")[1][8]));
        // nth: 1 deletes the second material, leaving the header, one line and the footer as 3
        // rows, with the footer total at $10.00.
        page = b.ClickLink(page, "Delete", "MaterialsGrid", nth: 1);
        Assert.Equal(3, page.Rows("MaterialsGrid").Count);
        Assert.Equal("$10.00", page.Rows("MaterialsGrid")[2][8]);
        // The posted costs agree with the grid: 25 labour plus 10 material is 35 for 7 products.
        page = b.Post(page, "btnAddNewProductionEntry", new()
        {
            ["dd_Warehouse"] = w, ["txtProductionDate"] = DateTime.Today.ToString("yyyy-MM-dd"), ["txtNumberOfProducts"] = "7",
            ["txtActualTimeTaken"] = "2", ["txtLabourCost"] = "25", ["txtMaterialCost"] = "10", ["txtTotalCost"] = "35", ["txtCostPerItem"] = "5",
        });
        Assert.Equal("Production Entry Details Saved", page.Alert);
        var entry = page.Value("HiddenEntryID")!;
        // Saving adds the 7 made to QtyReceive in the chosen warehouse.
        Assert.Equal(stockBefore + 7, Stock("QtyReceive", p1, w));
        Assert.Equal(w, Sql("SELECT WarehouseID FROM Tbl_ProductionEntries WHERE EntryID=@e", ("@e", entry)));
        var run1 = Sql("SELECT ProductionEntryID FROM Tbl_ProductionEntryHeader WHERE EntryID=@e AND Code=@c", ("@e", entry), ("@c", p1));
        Assert.Equal(emp, Sql("SELECT EmployeeId FROM Tbl_ProductionEntryHeader WHERE ProductionEntryID=@r", ("@r", run1)));
        // The run's materials are joined as id:quantity. The CAST to REAL gives 5.0, and removing
        // ".0" leaves m1:5, which shows the edited quantity was stored and the deleted material
        // was not.
        Assert.Equal(m1 + ":5", Sql("SELECT group_concat(MaterialId || ':' || CAST(ActualQuantity AS REAL)) FROM Tbl_ProductionEntryDetails WHERE ProductionEntryHeaderId=@r", ("@r", run1)).Replace(".0", ""));

        // a second run of another product goes into the same entry; the same product again is refused
        page = b.Post(page, "btnLookUp", new() { ["txtCode"] = p2 });
        page = b.Post(page, "txtAddMaterial", new() { ["dd_Materials"] = m2, ["txtMaterialQuantity"] = "1" });
        page = b.Post(page, "btnAddNewProductionEntry", new() { ["dd_Warehouse"] = w, ["txtNumberOfProducts"] = "3" });
        Assert.Equal("Production Entry Details Saved", page.Alert);
        // The second run of p2 goes into the same entry number.
        Assert.Equal(entry, page.Value("HiddenEntryID"));
        // The header plus two runs give 3 rows.
        Assert.Equal(3, page.Rows("EntryGrid").Count);
        page = b.Post(page, "btnLookUp", new() { ["txtCode"] = p2 });
        // Saving p2 a second time in the same entry is refused.
        Assert.Equal("Added already", b.Post(page, "btnAddNewProductionEntry", new() { ["dd_Warehouse"] = w, ["txtNumberOfProducts"] = "1" }).Alert);

        // select the first saved run: its fields and materials come back
        page = b.Get("AddEditProductionEntry.aspx?ID=" + entry);
        Assert.Equal(w, page.Value("dd_Warehouse"));
        // Selecting the first run loads its code, count, employee and materials back into the
        // form.
        page = b.Post(page, RowButton(page, "EntryGrid", 0, "btnSelect"));
        Assert.Equal(p1, page.Value("txtCode"));
        Assert.Equal("7", page.Value("txtNumberOfProducts"));
        Assert.Equal(emp, page.Value("ddEmployee"));
        Assert.Equal(m1, page.Rows("MaterialsGrid")[1][2]);
        // While a saved run is selected, the save button is disabled.
        Assert.True(page.Doc.GetElementById("btnAddNewProductionEntry")!.HasAttribute("disabled"));
    }

    [Fact]
    public void SearchSortAndPageEntries()
    {
        var b = app.Admin();
        var w = Warehouse(b);
        var p = Product(b);
        // Six entries with quantities 1 to 6 are made in one warehouse today, so a date range of
        // today covers them all.
        var entries = Enumerable.Range(1, 6).Select(i => NewEntry(b, w, p, i)).ToList();

        var page = b.Get("ProductionEntries.aspx");
        page = b.Post(page, "btnSearch", new() { ["dd_Warehouse"] = w, ["txtEntryDateStart"] = DateTime.Today.ToString("yyyy-MM-dd"), ["txtEntryDateEnd"] = DateTime.Today.ToString("yyyy-MM-dd") });
        // The first page shows five entries in ascending order, and page 2 has the sixth.
        Assert.Equal(entries.Take(5), page.Rows("ProductionEntryGrid").Skip(1).Take(5).Select(r => r[1]));
        page = b.ClickLink(page, "2", "ProductionEntryGrid");
        Assert.Equal(entries[5], page.Rows("ProductionEntryGrid")[1][1]);
        page = b.ClickLink(page, "Entry Number", "ProductionEntryGrid");
        page = b.ClickLink(page, "Entry Number", "ProductionEntryGrid");
        // After two clicks on Entry Number, entries[5] is first, so the second click sorts in
        // descending order.
        Assert.Equal(entries[5], page.Rows("ProductionEntryGrid")[1][1]);
        page = b.Post(page, "btnSearch", new() { ["txtEntryNumber"] = entries[2] });
        Assert.Equal(entries[2], page.Rows("ProductionEntryGrid")[1][1]);
        // Column 4 shows the warehouse Location.
        Assert.Equal(Sql("SELECT Location FROM Tbl_Warehouse WHERE ID=@w", ("@w", w)), page.Rows("ProductionEntryGrid")[1][4]);

        // The row's Select and View Report buttons open the entry and its report by ID, and the
        // add button opens a new entry with ID=-1.
        Assert.EndsWith("AddEditProductionEntry.aspx?ID=" + entries[2], b.Post(page, RowButton(page, "ProductionEntryGrid", 0, "btnSelect")).Url.PathAndQuery);
        Assert.EndsWith("ProductionReport.aspx?ID=" + entries[2], b.Post(page, RowButton(page, "ProductionEntryGrid", 0, "btnViewReport")).Url.PathAndQuery);
        Assert.EndsWith("AddEditProductionEntry.aspx?ID=-1", b.Post(page, "btnAddNewProductionEntry").Url.PathAndQuery);
    }

    [Fact]
    public void ProductionReportOfAnEntry()
    {
        var b = app.Admin();
        var w = Warehouse(b);
        var (p1, p2) = (Product(b), Product(b));
        var (m1, m2) = (Material(b, "2"), Material(b, "3"));
        var page = b.Get("AddEditProductionEntry.aspx?ID=-1");
        // There are two runs. p1 uses 4 of m1, so 4 × 2 = 8, over 2 hours. p2 uses 2 of m1 and 3
        // of m2, so 2 × 2 + 3 × 3 = 13, over 1.5 hours. The total posted for each run is labour
        // plus material.
        foreach (var (code, hours, labour, material) in new[] { (p1, "2", "20", "8"), (p2, "1.5", "15", "13") })
        {
            page = b.Post(page, "btnLookUp", new() { ["txtCode"] = code });
            page = b.Post(page, "txtAddMaterial", new() { ["dd_Materials"] = m1, ["txtMaterialQuantity"] = code == p1 ? "4" : "2" });
            if (code == p2) page = b.Post(page, "txtAddMaterial", new() { ["dd_Materials"] = m2, ["txtMaterialQuantity"] = "3" });
            page = b.Post(page, "btnAddNewProductionEntry", new()
            {
                ["dd_Warehouse"] = w, ["txtNumberOfProducts"] = "1", ["txtActualTimeTaken"] = hours, ["txtLabourCost"] = labour,
                ["txtMaterialCost"] = material, ["txtTotalCost"] = (decimal.Parse(labour) + decimal.Parse(material)).ToString(),
            });
            Assert.Equal("Production Entry Details Saved", page.Alert);
        }
        var entry = page.Value("HiddenEntryID");

        page = b.Get("ProductionReport.aspx?ID=" + entry);
        Assert.Contains(entry!, page.Text("LblProductionNumber"));
        // The report totals are 2 + 1.5 = 3.5 hours, 20 + 15 = 35 labour, 8 + 13 = 21 material,
        // and 35 + 21 = 56 in all.
        Assert.Equal(3.5m, decimal.Parse(page.Text("LblLabourHours")));
        Assert.Equal(35m, decimal.Parse(page.Text("LblLabourCost")));
        Assert.Equal(21m, decimal.Parse(page.Text("LblMaterialCost")));
        Assert.Equal(56m, decimal.Parse(page.Text("LblTotalCost")));
        var rows = page.Rows("MaterialsGrid").Skip(1).ToList();
        // m1 is summed across both runs: quantity 4 + 2 = 6 in column 3 and cost 6 × 2 = 12 in
        // column 5. m2 costs 3 × 3 = 9.
        Assert.Equal(6m, decimal.Parse(rows.Single(r => r[0] == m1)[3]));
        Assert.Equal(12m, decimal.Parse(rows.Single(r => r[0] == m1)[5]));
        Assert.Equal(9m, decimal.Parse(rows.Single(r => r[0] == m2)[5]));
        page = b.ClickLink(page, "Total Cost", "MaterialsGrid");
        page = b.ClickLink(page, "Total Cost", "MaterialsGrid");
        // After two clicks on Total Cost, m1 (12) comes before m2 (9), so the second click sorts
        // in descending order.
        Assert.Equal(m1, page.Rows("MaterialsGrid")[1][0]);
        // The back button leads to the production entries list.
        Assert.EndsWith("/Screens/ProductionEntries.aspx", b.Post(page, "btnBackToProductionOrders").Url.AbsolutePath);
    }

    // ---- receiving ----

    /// <summary>A released production order of the given lines in the given warehouse.</summary>
    string ReleasedOrder(Browser b, string warehouseId, params (string Code, int Qty)[] lines)
    {
        // Orders are released before receiving, since receiving takes from quantity in transit.
        var no = MakeOrder(b, warehouseId, lines);
        Assert.Equal("Order Has Been Released", ReleaseOrder(b, no));
        return no;
    }

    /// <summary>
    /// Posts the order dropdown as its own postback, which fills the product list for that order.
    /// </summary>
    Page ChooseOrder(Browser b, Page page, string no) =>
        b.Post(page, fields: new() { ["DDProductionOrderNumber"] = no }, eventTarget: "DDProductionOrderNumber");

    /// <summary>Receives the lines on AddEditReceiving into the chosen warehouse.</summary>
    Page ReceiveLines(Browser b, string warehouseId, string no, params (string Code, int Qty, string Comment)[] lines)
    {
        // The order is chosen again before each line, as the line-by-line test also does. The
        // product option is matched by its text, the product code.
        var page = b.Get("AddEditReceiving.aspx?ID=-1");
        foreach (var (code, qty, comment) in lines)
        {
            page = ChooseOrder(b, page, no);
            var item = page.Options("DDProducts").Single(o => o.Text == code).Value;
            page = b.Post(page, fields: new() { ["DDProducts"] = item, ["dd_Warehouse"] = warehouseId }, eventTarget: "DDProducts");
            page = b.Post(page, "btn_AddItem", new() { ["tb_ItemQuantity"] = qty.ToString(), ["tb_headerComments"] = comment });
        }
        return page;
    }

    [Fact]
    public void ReceiveProductionOrderItemsLineByLine()
    {
        var b = app.Admin();
        // Two warehouses are made, and goods are received into the second to check that the chosen
        // one is used.
        var (first, w) = (Warehouse(b), Warehouse(b));
        var (p1, p2) = (Product(b, price: "2.50"), Product(b, price: "4"));
        var no = ReleasedOrder(b, w, (p1, 10), (p2, 4));

        var page = b.Get("AddEditReceiving.aspx?ID=-1");
        page = ChooseOrder(b, page, no);
        // The product list is a prompt followed by the order's codes in order.
        Assert.Equal(new[] { "Select Product", p1, p2 }, page.Options("DDProducts").Select(o => o.Text));
        page = b.Post(page, fields: new() { ["DDProducts"] = page.Options("DDProducts")[1].Value, ["dd_Warehouse"] = w }, eventTarget: "DDProducts");
        Assert.Equal("Item " + p1, page.Value("tb_Description"));
        // The cost box shows p1's 2.50 price.
        Assert.Equal(2.5m, decimal.Parse(page.Value("tb_Cost")!));
        page = b.Post(page, "btn_AddItem", new() { ["tb_ItemQuantity"] = "6", ["tb_headerComments"] = "first lot" });
        page = ChooseOrder(b, page, no);
        page = b.Post(page, fields: new() { ["DDProducts"] = page.Options("DDProducts")[2].Value }, eventTarget: "DDProducts");
        page = b.Post(page, "btn_AddItem", new() { ["tb_ItemQuantity"] = "4" });
        Assert.Null(page.Alert);
        var rows = page.Rows("DetailsGrid").Skip(1).ToList();
        // Column 3 of each line holds the received quantity, 6 for p1 and 4 for p2.
        Assert.Equal(new[] { (p1, "6"), (p2, "4") }, rows.Select(r => (r[1], r[3])));
        // 6 × 2.50 = 15 in column 5.
        Assert.Equal(15m, decimal.Parse(rows[0][5]));

        // the chosen warehouse (not the first in the list) got the goods
        Assert.Equal((6L, 4L), (Stock("QtyReceive", p1, w), Stock("QtyInTransit", p1, w)));
        // p1 received 6 of its 10, leaving 4 in transit, while p2 received all 4.
        Assert.Equal((4L, 0L), (Stock("QtyReceive", p2, w), Stock("QtyInTransit", p2, w)));
        Assert.Equal(0L, Stock("QtyReceive", p1, first));
        // Both lines went under one receiving header that records the chosen warehouse, and p1's
        // line keeps the comment posted with it.
        var header = Sql("SELECT HeaderID FROM Tbl_ReceivingDetail WHERE ProductionOrderNumber=@n AND Code=@c", ("@n", no), ("@c", p1));
        Assert.Equal(w, Sql("SELECT WarehouseID FROM Tbl_ReceivingHeader WHERE ID=@h", ("@h", header)));
        Assert.Equal(2, Count("SELECT count(*) FROM Tbl_ReceivingDetail WHERE HeaderID=@h", ("@h", header)));
        Assert.Equal("first lot", Sql("SELECT Comments FROM Tbl_ReceivingDetail WHERE HeaderID=@h AND Code=@c", ("@h", header), ("@c", p1)));

        // more than is in transit is refused and moves nothing
        page = ChooseOrder(b, page, no);
        page = b.Post(page, fields: new() { ["DDProducts"] = page.Options("DDProducts")[2].Value }, eventTarget: "DDProducts");
        // p2 has nothing left in transit, so even 1 is refused, and a negative quantity gets the
        // validation alert.
        Assert.Equal("Error: Cant update DB", b.Post(page, "btn_AddItem", new() { ["tb_ItemQuantity"] = "1" }).Alert);
        Assert.Equal("Enter Valid values", b.Post(page, "btn_AddItem", new() { ["tb_ItemQuantity"] = "-2" }).Alert);
        // Neither refused attempt changed p2's stock.
        Assert.Equal((4L, 0L), (Stock("QtyReceive", p2, w), Stock("QtyInTransit", p2, w)));
    }

    [Fact]
    public void ReceiveWholeProductionOrderByNumber()
    {
        var b = app.Admin();
        var w = Warehouse(b);
        var (p1, p2) = (Product(b, price: "2"), Product(b, price: "3"));
        var no = ReleasedOrder(b, w, (p1, 3), (p2, 5));

        var page = b.Get("ReceiveUsingPONumber.aspx");
        page = ChooseOrder(b, page, no);
        // Receiving before any items are added is refused.
        Assert.Equal("Add Items to Receive", b.Post(page, "btnReceiveItems", new() { ["dd_Warehouse"] = w, ["txtReceiveDate"] = "2024-05-01" }).Alert);
        // btn_AddItem loads every line of the chosen order at its ordered quantity.
        page = b.Post(page, "btn_AddItem");
        var rows = page.Rows("DetailsGrid").Skip(1).ToList();
        var ids = new[] { p1, p2 }.Select(c => Sql("SELECT ID FROM Tbl_Products WHERE Code=@c", ("@c", c))).ToList();
        Assert.Equal(new[] { no, ids[0], p1, "Item " + p1, "3" }, rows[0].Take(5));
        Assert.Equal(new[] { no, ids[1], p2, "Item " + p2, "5" }, rows[1].Take(5));
        // 5 × 3 = 15 in column 6 for p2.
        Assert.Equal(15m, decimal.Parse(rows[1][6]));

        // Receiving without a warehouse is refused.
        Assert.Equal("Select Warehouse to receive items", b.Post(page, "btnReceiveItems", new() { ["txtReceiveDate"] = "2024-05-01" }).Alert);
        page = b.Post(page, "btnReceiveItems", new() { ["dd_Warehouse"] = w, ["txtReceiveDate"] = DateTime.Today.ToString("yyyy-MM-dd") });
        Assert.Equal("Items entered as Received", page.Alert);
        // Both lines move in full from in transit to received.
        Assert.Equal((3L, 0L), (Stock("QtyReceive", p1, w), Stock("QtyInTransit", p1, w)));
        Assert.Equal((5L, 0L), (Stock("QtyReceive", p2, w), Stock("QtyInTransit", p2, w)));
        Assert.Equal(2, Count("SELECT count(*) FROM Tbl_ReceivingDetail WHERE ProductionOrderNumber=@n", ("@n", no)));

        app.Admin().Get("ReceiveUsingPONumber.aspx");                   // another user opens the page
        // Posting the same page again is refused as already received.
        Assert.Equal("Items received already", b.Post(page, "btnReceiveItems").Alert);
        page = b.Post(ChooseOrder(b, b.Get("ReceiveUsingPONumber.aspx"), no), "btn_AddItem");   // the same order again: nothing in transit
        // The header count is taken before the refused attempt, to show that the attempt writes no
        // header.
        var headers = Count("SELECT count(*) FROM Tbl_ReceivingHeader");
        Assert.Equal("Quantity to receive is more than Quantity in Transit, Cant Receive Items",
            b.Post(page, "btnReceiveItems", new() { ["dd_Warehouse"] = w, ["txtReceiveDate"] = DateTime.Today.ToString("yyyy-MM-dd") }).Alert);
        Assert.Equal(headers, Count("SELECT count(*) FROM Tbl_ReceivingHeader"));
        Assert.Equal(2, Count("SELECT count(*) FROM Tbl_ReceivingDetail WHERE ProductionOrderNumber=@n", ("@n", no)));
        // The refused attempt also adds no detail line and leaves stock unchanged.
        Assert.Equal(3L, Stock("QtyReceive", p1, w));
    }

    [Fact]
    public void SearchReceiptsAndSeeTheirLines()
    {
        var b = app.Admin();
        var w = Warehouse(b);
        var (p1, p2) = (Product(b), Product(b));
        var no = ReleasedOrder(b, w, (p1, 5), (p2, 5));
        // Two lines of the released order are received with their own comments.
        ReceiveLines(b, w, no, (p1, 2, "rcv " + p1), (p2, 3, "rcv " + p2));
        var header = Sql("SELECT HeaderID FROM Tbl_ReceivingDetail WHERE ProductionOrderNumber=@n", ("@n", no));

        var page = b.Get("ProductReceiving.aspx");
        // The search by order number and warehouse finds the one receipt header.
        page = b.Post(page, "btn_Search", new() { ["tb_ID"] = no, ["dd_Warehouse"] = w });
        Assert.Equal(header, page.Rows("ReceivingHeaderGrid")[1][1]);
        Assert.Equal(2, page.Rows("ReceivingHeaderGrid").Count);
        page = b.ClickLink(page, "Select", "ReceivingHeaderGrid");
        // Only 7-cell rows are lines; Skip(1) drops the column header.
        var lines = page.Rows("ReceivingDetailGrid").Where(r => r.Count == 7).Skip(1).ToList();
        Assert.Equal(new[] { (p1, "2", "rcv " + p1), (p2, "3", "rcv " + p2) }, lines.Select(r => (r[1], r[3], r[6])));
        page = b.ClickLink(page, "Quantity", "ReceivingDetailGrid");
        // After two clicks on Quantity, p2 (3) comes before p1 (2), so the second click sorts in
        // descending order.
        page = b.ClickLink(page, "Quantity", "ReceivingDetailGrid");
        Assert.Equal(p2, page.Rows("ReceivingDetailGrid").Where(r => r.Count == 7).Skip(1).First()[1]);

        // The item code and a partial comment together still match the one receipt.
        page = b.Post(page, "btn_Search", new() { ["txtItemCode"] = p2, ["txtComment"] = "rcv" });
        Assert.Equal(new[] { header }, page.Rows("ReceivingHeaderGrid").Skip(1).Select(r => r[1]));
        page = b.Post(page, "btn_Search", new() { ["txtItemCode"] = p2 });
        // Sorting by Receipt keeps the receipt in the first data row.
        page = b.ClickLink(page, "Receipt", "ReceivingHeaderGrid");
        Assert.Equal(header, page.Rows("ReceivingHeaderGrid")[1][1]);

        // Each button leads to its screen: a new receipt with ID=-1, receiving by order number,
        // and back to the receiving list from either page.
        Assert.EndsWith("AddEditReceiving.aspx?ID=-1", b.Post(page, "btn_Receive").Url.PathAndQuery);
        Assert.EndsWith("/Screens/ReceiveUsingPONumber.aspx", b.Post(page, "btnReceiveUsingPONumber").Url.AbsolutePath);
        Assert.EndsWith("/Screens/ProductReceiving.aspx", b.Post(b.Get("ReceiveUsingPONumber.aspx"), "toBackToReceiving").Url.AbsolutePath);
        Assert.EndsWith("/Screens/ProductReceiving.aspx", b.Post(b.Get("AddEditReceiving.aspx"), "toReceiving").Url.AbsolutePath);
    }
}
