/*
 * Drives the sales pages the way an admin browser would. Each test builds its own warehouse,
 * customer, products and stock through the Steps helpers, then completes sales through NewSale or
 * SalesUsingCO. It checks the alerts, grid cells and row styles of the returned pages, and the
 * stored rows through app.Scalar and app.Inventory. StartSale and CompleteSale split a sale in
 * two, so a test can inspect or alter the unfinished page, or hold it in a second browser, before
 * completing it. Every post goes against the page the previous post returned, so the lines built
 * by earlier steps travel with each request.
 */
using Xunit;
using static PelneTo.Tests.Steps;

namespace PelneTo.Tests;

/// <summary>Jobs 26-29: SalesOrders, SalesSearch, NewSale, SalesUsingCO. Every row is made through the pages.</summary>
[Collection("app")]
public class SalesTests(AppFixture app)
{
    /// <summary>NewSale up to its lines: the customer, then Look Up and Add for each line.</summary>
    static Page StartSale(Browser b, string customer, string warehouse, params (string Code, int Quantity)[] lines)
    {
        // Posting with dd_Customer as the event target stands in for the list's own postback on
        // change, so the page knows the customer before any line is looked up.
        var page = b.Post(b.Get("NewSale.aspx"), fields: new() { ["dd_Customer"] = customer }, eventTarget: "dd_Customer");
        // Each AddLine result replaces page, so the next line joins a grid that already holds the
        // earlier ones; a refused line leaves the page carrying the refusal alert.
        foreach (var (code, quantity) in lines) page = AddLine(b, page, warehouse, code, quantity);
        return page;
    }

    /// <summary>
    /// Payment type and status are posted as option values found by their visible text. A text
    /// missing from the list makes ValueOf throw instead of posting. Passing "Select Payment
    /// Status" posts the option of that text, which the page answers with the same words as an
    /// alert. The notes text is fixed and read back from Tbl_SaleHeader later.
    /// </summary>
    static Page CompleteSale(Browser b, Page page, string date, string status = "UnPaid") =>
        b.Post(page, "btnCompleteSale", new()
        {
            ["DDPaymentType"] = ValueOf(page, "DDPaymentType", "Cash"), ["DDPaymentStatus"] = ValueOf(page, "DDPaymentStatus", status),
            ["TxtSaleDate"] = date, ["txtNotes"] = "sold at the counter",
        });

    /// <summary>
    /// Counts the anchors in the grid whose trimmed text equals text exactly. Counting "Select"
    /// links gives the number of data rows on the shown page, because pager links carry page
    /// numbers instead.
    /// </summary>
    static int Links(Page page, string grid, string text) => page.Doc.QuerySelectorAll($"#{grid} a").Count(a => a.TextContent.Trim() == text);

    /// <summary>The grid's rows of 11 cells (SalesSearch: data rows and the footer, not the pager).</summary>
    static List<List<string>> Lines(Page page) => page.Rows("SaleDetailGrid").Where(r => r.Count == 11).Skip(1).ToList();

    /// <summary>
    /// Eleven sales for one customer fill one 10-row page of SaleHeaderGrid and leave one row for
    /// page 2. April 1 is fully paid with two lines, April 2 partly paid, and April 3 to 11 unpaid.
    /// </summary>
    [Fact]
    public void SalesOrdersFiltersSortsPagesColoursAndShowsAnInvoicesLines()
    {
        var b = app.Admin();
        var warehouse = Warehouse(b);
        // The customer is on the wholesale list, so lines are priced at the first Product
        // argument: the second product's two units later total 2 × 5.00 = 10.00.
        var (customer, user) = Customer(b, "WholesalePrice");
        var first = Product(b, "2.00", "3.00");
        var second = Product(b, "5.00", "9.00");
        Stock(b, warehouse, first, 30);
        Stock(b, warehouse, second, 30);
        // This is the only sale holding the second product, which lets the combined search below
        // narrow to exactly one invoice.
        Assert.Equal("Sale Completed", CompleteSale(b, StartSale(b, customer, warehouse, (first, 1), (second, 2)), "2032-04-01", "Fully Paid").Alert);
        Assert.Equal("Sale Completed", CompleteSale(b, StartSale(b, customer, warehouse, (first, 1)), "2032-04-02", "Partly Paid").Alert);
        for (int day = 3; day <= 11; day++)
            Assert.Equal("Sale Completed", CompleteSale(b, StartSale(b, customer, warehouse, (first, 1)), $"2032-04-{day:00}").Alert);

        var page = b.Post(b.Get("SalesOrders.aspx"), "Search", new() { ["dd_Customer"] = customer });
        // With 11 invoices at 10 per page, page 1 shows 10 Select links.
        Assert.Equal(10, Links(page, "SaleHeaderGrid", "Select"));
        // After one click on the header the oldest sale, 04/01/2032, comes first; cell 2 is the
        // sale date and row 0 the header.
        page = b.ClickLink(page, "Invoice Number", "SaleHeaderGrid");
        Assert.StartsWith("04/01/2032", page.Rows("SaleHeaderGrid")[1][2]);
        // Rows are picked by the customer's display name, first name user and last name "Sales" as
        // Steps.Customer set them. Each payment status must show its colour in the row's inline
        // style.
        var rows = page.Doc.QuerySelectorAll("#SaleHeaderGrid tr").Where(tr => tr.TextContent.Contains(user + " Sales")).ToList();
        Assert.Contains("color:Green", rows.Single(tr => tr.TextContent.Contains("Fully Paid")).GetAttribute("style"));
        Assert.Contains("color:DarkBlue", rows.Single(tr => tr.TextContent.Contains("Partly Paid")).GetAttribute("style"));
        Assert.All(rows.Where(tr => tr.TextContent.Contains("UnPaid")), tr => Assert.Contains("color:Red", tr.GetAttribute("style")));

        // A second click on the same header reverses the order and puts the 04/11 sale first.
        page = b.ClickLink(page, "Invoice Number", "SaleHeaderGrid");
        Assert.StartsWith("04/11/2032", page.Rows("SaleHeaderGrid")[1][2]);
        // Page 2 holds the eleventh invoice alone.
        page = b.ClickLink(page, "2", "SaleHeaderGrid");
        Assert.Equal(1, Links(page, "SaleHeaderGrid", "Select"));

        // All filters at once leave one invoice. Only the April 1 sale has the second product and
        // lies between March 31 and April 5, and it was entered by the admin in this warehouse.
        page = b.Post(page, "Search", new()
        {
            ["dd_Customer"] = customer, ["tb_ItemNo"] = second, ["tb_ItemDesc"] = "Sale item", ["lb_Warehouse"] = warehouse,
            ["lb_Employees"] = ValueOf(page, "lb_Employees", "Admin Admin"), ["tb_DateStart"] = "2032-03-31", ["tb_DateEnd"] = "2032-04-05",
        });
        Assert.Equal(1, Links(page, "SaleHeaderGrid", "Select"));
        var invoice = page.Rows("SaleHeaderGrid")[1][1];
        page = b.ClickLink(page, "Select", "SaleHeaderGrid");
        // The detail grid's text names the invoice after two spaces, and its lines come in the
        // order they were added.
        Assert.Contains("Invoice Number  " + invoice, page.Text("SaleDetailGrid"));
        Assert.Equal(new[] { first, second }, page.Rows("SaleDetailGrid").Skip(1).Select(r => r[0]));
        // After two clicks on Quantity the line with the larger quantity comes first.
        page = b.ClickLink(page, "Quantity", "SaleDetailGrid");
        page = b.ClickLink(page, "Quantity", "SaleDetailGrid");
        // Cells 0, 2 and 4 are code, quantity and line total: 2 × 5.00 = 10.00 and 1 × 2.00 = 2.00
        // at wholesale prices.
        Assert.Equal(new[] { (second, "2", "10.00"), (first, "1", "2.00") }, page.Rows("SaleDetailGrid").Skip(1).Select(r => (r[0], r[2], r[4])));
    }

    /// <summary>
    /// Six sales, each of one first product (2.50 retail) and two second (4.00 retail), make 12
    /// detail lines, which SalesSearch pages as 10 and 2.
    /// </summary>
    [Fact]
    public void SalesSearchFiltersLinesTotalsSortsAndPages()
    {
        var b = app.Admin();
        var warehouse = Warehouse(b);
        var (customer, _) = Customer(b, "RetailPrice");
        var first = Product(b, "1.00", "2.50");
        var second = Product(b, "1.00", "4.00");
        Stock(b, warehouse, first, 20);
        Stock(b, warehouse, second, 20);
        for (int day = 1; day <= 6; day++)
            Assert.Equal("Sale Completed", CompleteSale(b, StartSale(b, customer, warehouse, (first, 1), (second, 2)), $"2033-05-{day:00}").Alert);

        var page = b.Post(b.Get("SalesSearch.aspx"), "Search", new() { ["dd_Customer"] = customer, ["DD_Warehouse"] = warehouse });
        var lines = Lines(page);
        Assert.Equal(11, lines.Count);                                  // a page of 10 lines, then the footer
        // The footer sums only the shown page. Ten lines holding 15 units must be five of each
        // kind: 5 × 2.50 + 5 × 8.00 = $52.50. All 12 lines would make 18 units.
        Assert.Equal(new[] { "15", "$52.50" }, new[] { lines[10][8], lines[10][10] });

        page = b.ClickLink(page, "Quantity", "SaleDetailGrid");
        // Sorted by quantity, the six one-unit lines fill the page first, followed by four of the
        // six two-unit lines.
        Assert.Equal(new[] { "1", "1", "1", "1", "1", "1", "2", "2", "2", "2" }, Lines(page).Take(10).Select(r => r[8]));
        // Page 2 holds the last two two-unit lines, so its footer reads 2 + 2 = 4 units and 4 ×
        // 4.00 = $16.00.
        page = b.ClickLink(page, "2", "SaleDetailGrid");
        lines = Lines(page);
        Assert.Equal(new[] { "4", "$16.00" }, new[] { lines[2][8], lines[2][10] });

        // Cell 0 is the invoice number of the first two-unit line on page 2.
        var invoice = lines[0][0];
        // Invoice, code, description, dates and employee together match that one line. Cell 6 is
        // the code, cell 8 the quantity and cell 10 the total, 2 × 4.00 = 8.00.
        page = b.Post(page, "Search", new()
        {
            ["txtInvoice"] = invoice, ["tb_ItemNo"] = second, ["tb_ItemDesc"] = "Sale item", ["tb_DateStart"] = "2033-05-01", ["tb_DateEnd"] = "2033-05-06",
            ["DD_Employees"] = ValueOf(page, "DD_Employees", "Admin Admin"),
        });
        Assert.Equal(new[] { invoice, second, "2", "8.00" }, Lines(page).Select(r => new[] { r[0], r[6], r[8], r[10] }).First());
        // One data line plus the footer.
        Assert.Equal(2, Lines(page).Count);

        // Invoice text that is not a number is refused by alert.
        page = b.Post(page, "Search", new() { ["txtInvoice"] = "no number" });
        Assert.Equal("Enter valid Invoice Number", page.Alert);
    }

    /// <summary>
    /// Retail prices 6.50, 3.25 and 1.50 apply to quantities 2, 4 and 1.
    /// </summary>
    [Fact]
    public void NewSaleAddsEditsDeletesLinesAndCompletes()
    {
        var b = app.Admin();
        var warehouse = Warehouse(b);
        var (customer, _) = Customer(b, "RetailPrice");
        var first = Product(b, "4.00", "6.50");
        var second = Product(b, "2.00", "3.25");
        var third = Product(b, "1.00", "1.50");
        foreach (var code in new[] { first, second, third }) Stock(b, warehouse, code, 20);

        var page = StartSale(b, customer, warehouse, (first, 2), (second, 4), (third, 1));
        var rows = page.Rows("DetailsGrid");
        // Row 1 from cell 3 holds the code, the description, quantity 2, unit price 6.50 and total
        // 2 × 6.50 = 13.00.
        Assert.Equal(new[] { first, "Sale item " + first, "2", "6.50", "13.00" }, rows[1].Skip(3));
        // Row 4 is the footer after three lines: 13.00 + 4 × 3.25 + 1.50 = $27.50.
        Assert.Equal("$27.50", rows[4][7]);

        // A code already in the grid is refused rather than merged.
        page = AddLine(b, page, warehouse, first, 1);
        Assert.Equal("Product added already, Delete existing entry and add again", page.Alert);

        page = b.ClickLink(page, "Delete", "DetailsGrid");              // the first line
        // Skipping the header and the footer leaves the two remaining lines, with their codes in
        // cell 3.
        Assert.Equal(new[] { second, third }, page.Rows("DetailsGrid").Skip(1).SkipLast(1).Select(r => r[3]));
        page = b.ClickLink(page, "Edit", "DetailsGrid");                // the second product's total becomes 12.00
        // The new total is written into the edit box of the returned page's document, not passed
        // as a field; the Update post then carries it from that page.
        page.Doc.QuerySelector("#DetailsGrid input[type=text]")!.SetAttribute("value", "12.00");
        page = b.ClickLink(page, "Update", "DetailsGrid");
        // Cell 7 is the line total; the stored row below shows the quantity staying 4.
        Assert.Equal("12.00", page.Rows("DetailsGrid")[1][7]);

        // The refused post does not replace page, so the next line completes the same unfinished
        // sale.
        Assert.Equal("Select Payment Status", CompleteSale(b, page, "2031-01-15", "Select Payment Status").Alert);
        Assert.Equal("Sale Completed", CompleteSale(b, page, "2031-01-15").Alert);
        // MAX(ID) picks this customer's newest sale header.
        var header = app.Scalar("SELECT MAX(ID) FROM Tbl_SaleHeader WHERE CustomerID = @c", ("@c", customer))!;
        // The stored date carries a midnight time, and the chosen Cash and UnPaid options are
        // stored as IDs 1 and 1.
        Assert.Equal("2031-01-15 00:00:00.000|1|1|sold at the counter|" + warehouse,
            app.Scalar("SELECT SaleDate || '|' || PaymentTypeID || '|' || PaymentStatusID || '|' || Notes || '|' || WarehouseID FROM Tbl_SaleHeader WHERE ID = @h", ("@h", header)));
        // Rows appear in insertion order. The edited line keeps unit cost 3.25 but stores total 12
        // instead of 13, and the deleted first product has no row.
        Assert.Equal($"{second}|4|3.25|12;{third}|1|1.5|1.5",
            app.Scalar("SELECT group_concat(Code || '|' || ItemQuantity || '|' || UnitCost || '|' || TotalCost, ';') FROM (SELECT * FROM Tbl_SaleDetail WHERE HeaderID = @h ORDER BY ID)", ("@h", header)));
        // QtySale counts only completed lines, so the deleted first product stays at 0.
        Assert.Equal((0L, 4L, 1L), (app.Inventory("QtySale", first, warehouse), app.Inventory("QtySale", second, warehouse), app.Inventory("QtySale", third, warehouse)));
    }

    /// <summary>
    /// A description and a reason holding &amp; and ' must come back unchanged from the database
    /// and from each page that shows them.
    /// </summary>
    [Fact]
    public void TextWithAmpersandAndApostropheIsStoredAndShownAsTyped()
    {
        var b = app.Admin();
        var warehouse = Warehouse(b);
        var (customer, _) = Customer(b, "RetailPrice");
        var (description, reason) = ("Elm & oak's bench", "it's bent & torn");
        var code = Product(b, "2.00", "3.00", description);
        Stock(b, warehouse, code, 5, reason);
        // The adjustment made by Stock keeps the reason in its Why column.
        Assert.Equal(description + "|" + reason, app.Scalar("SELECT ItemDesc || '|' || Why FROM Tbl_AdjustmentDetail WHERE Code = @c", ("@c", code)));
        // Searched by code, the adjustment is opened through its Select link; cells 4 and 8 of the
        // detail line hold the description and the reason.
        var page = b.ClickLink(b.Post(b.Get("InventoryAdjustment.aspx"), "btn_Search", new() { ["txtItemNo"] = code }), "Select", "AdjustmentHeaderGrid");
        var line = page.Rows("AdjustmentDetailGrid")[1];
        Assert.Equal((description, reason), (line[4], line[8]));

        Assert.Equal("Sale Completed", CompleteSale(b, StartSale(b, customer, warehouse, (code, 2)), "2031-03-01").Alert);
        // The sale line copies the product description, and SalesSearch shows it in cell 7.
        Assert.Equal(description, app.Scalar("SELECT ItemDesc FROM Tbl_SaleDetail WHERE Code = @c", ("@c", code)));
        Assert.Equal(description, Lines(b.Post(b.Get("SalesSearch.aspx"), "Search", new() { ["tb_ItemNo"] = code }))[0][7]);
    }

    /// <summary>
    /// Selling 3 of 10 and all 8 of 8 raises QtySale by the sold amounts and drops PhysicalAmount
    /// to 7 and 0, so selling the whole stock is allowed.
    /// </summary>
    [Fact]
    public void AfterASaleQtySaleAndPhysicalAmountShowIt()
    {
        var b = app.Admin();
        var warehouse = Warehouse(b);
        var (customer, _) = Customer(b, "WholesalePrice");
        var first = Product(b, "5.00", "7.00");
        var second = Product(b, "3.00", "4.00");
        Stock(b, warehouse, first, 10);
        Stock(b, warehouse, second, 8);

        Assert.Equal("Sale Completed", CompleteSale(b, StartSale(b, customer, warehouse, (first, 3), (second, 8)), "2031-02-10").Alert);
        Assert.Equal((3L, 7L), (app.Inventory("QtySale", first, warehouse), app.Inventory("PhysicalAmount", first, warehouse)));
        Assert.Equal((8L, 0L), (app.Inventory("QtySale", second, warehouse), app.Inventory("PhysicalAmount", second, warehouse)));
    }

    /// <summary>
    /// With five in stock, a single line of 6 is refused when added and the grid stays empty.
    /// </summary>
    [Fact]
    public void ASaleOfMoreThanThePhysicalAmountIsRefused()
    {
        var b = app.Admin();
        var warehouse = Warehouse(b);
        var (customer, _) = Customer(b, "RetailPrice");
        var code = Product(b, "5.00", "7.00");
        Stock(b, warehouse, code, 5);

        var page = StartSale(b, customer, warehouse, (code, 6));
        Assert.Equal("Entered quantity is not available in selected Warehouse", page.Alert);
        Assert.Empty(page.Rows("DetailsGrid"));

        // Two sales of 4 are typed in while 5 are in stock: the one completed second is refused, and writes nothing.
        var other = app.Admin();
        // Each window's line of 4 fits the 5 in stock when it is added, because neither sale is
        // completed yet.
        var firstSale = StartSale(b, customer, warehouse, (code, 4));
        var secondSale = StartSale(other, customer, warehouse, (code, 4));
        Assert.Equal("Sale Completed", CompleteSale(b, firstSale, "2031-03-01").Alert);
        page = CompleteSale(other, secondSale, "2031-03-02");
        Assert.Equal($"Quantity Requested for Item \\u0027{code}\\u0027 is more than Physical Amount in Warehouse,Cant Make a Sale ", page.Alert);
        // Only the first sale's 4 units and its one detail row are stored.
        Assert.Equal(4L, app.Inventory("QtySale", code, warehouse));
        Assert.Equal(1L, app.Scalar("SELECT COUNT(*) FROM Tbl_SaleDetail WHERE Code = @c", ("@c", code)));
    }

    /// <summary>
    /// A customer created with no price list is refused by both NewSale and SalesUsingCO.
    /// </summary>
    [Fact]
    public void ASaleForACustomerWithoutPriceListIsRefused()
    {
        var b = app.Admin();
        var warehouse = Warehouse(b);
        var (customer, _) = Customer(b, "");
        var code = Product(b, "5.00", "7.00");
        Stock(b, warehouse, code, 5);

        var page = StartSale(b, customer, warehouse, (code, 1));
        Assert.Equal("Price List not available for this customer", page.Alert);
        Assert.Empty(page.Rows("DetailsGrid"));

        // On SalesUsingCO the same refusal appears at Add Item, with an order number of 1 typed.
        page = b.Post(b.Get("SalesUsingCO.aspx"), fields: new() { ["dd_Customer"] = customer }, eventTarget: "dd_Customer");
        page = b.Post(page, "btn_AddItem", new() { ["txtCONumber"] = "1" });
        Assert.Equal("Price List not available for this customer", page.Alert);
    }

    /// <summary>A customer logs in (CustomerPriceList) and places an order (CustomerOrderForm); returns its number.</summary>
    string Order(string user, params (string Code, int Quantity)[] lines)
    {
        // The order is placed from a fresh browser logged in with the user name and the password
        // "pw" that Steps.Customer gave the customer, not from the admin session.
        var c = app.NewBrowser();
        c.Post(c.Get("CustomerPriceList.aspx"), "btn_LogIn", new() { ["tb_UserName"] = user, ["tb_Password"] = "pw" });
        Page? page = null;
        foreach (var (code, quantity) in lines)
        {
            // Each line opens the order form for the product's ID, looked up by code, and then
            // adds it with its quantity.
            page = c.Get("CustomerOrderForm.aspx?ID=" + app.Scalar("SELECT ID FROM Tbl_Products WHERE Code = @c", ("@c", code)));
            page = c.Post(page, "btnAddToOrder", new() { ["txtQuantity"] = quantity.ToString() });
        }
        Assert.Equal("Yours Orders are Placed", c.Post(page!, "btnPlaceOrder").Alert);
        // The newest order header of this user's customer is taken as the one just placed and
        // returned as text for txtCONumber.
        return app.Scalar("SELECT MAX(H.CustomerOrderHeaderID) FROM Tbl_CustomerOrderHeader H JOIN Tbl_Customers C ON C.ID = H.CustomerID WHERE C.UserName = @u", ("@u", user))!.ToString()!;
    }

    /// <summary>
    /// Two customers each place an order. Only the first customer's own order loads, it is sold
    /// once, and a second window holding it is refused.
    /// </summary>
    [Fact]
    public void SalesUsingCOSellsTheCustomersOrderOnce()
    {
        var b = app.Admin();
        var warehouse = Warehouse(b);
        var (customer, user) = Customer(b, "RetailPrice");
        var (_, otherUser) = Customer(b, "RetailPrice");
        var first = Product(b, "2.00", "3.50");
        var second = Product(b, "4.00", "6.00");
        Stock(b, warehouse, first, 10);
        Stock(b, warehouse, second, 10);
        var order = Order(user, (first, 3), (second, 2));
        var otherOrder = Order(otherUser, (first, 1));

        var page = b.Post(b.Get("SalesUsingCO.aspx"), fields: new() { ["dd_Customer"] = customer }, eventTarget: "dd_Customer");
        // A non-numeric order number is refused. page is not replaced, so the next post starts
        // from the same state.
        Assert.Equal("Check Values Entered", b.Post(page, "btn_AddItem", new() { ["txtCONumber"] = "first" }).Alert);
        // Another customer's order number is refused.
        page = b.Post(page, "btn_AddItem", new() { ["txtCONumber"] = otherOrder });
        Assert.Equal("Customer Order Number and Customer does not match", page.Alert);
        page = b.Post(page, "btn_AddItem", new() { ["txtCONumber"] = order });
        var rows = page.Rows("DetailsGrid");
        // Skipping cell 0, then cells 1 and 3 of the rest, leaves order number, code, quantity,
        // unit price and total: 3 × 3.50 = 10.50 at retail.
        Assert.Equal(new[] { order, first, "3", "3.50", "10.50" }, rows[1].Skip(1).Where((_, i) => i != 1 && i != 3));
        Assert.Equal(new[] { order, second, "2", "6.00", "12.00" }, rows[2].Skip(1).Where((_, i) => i != 1 && i != 3));
        // Row 3 is the footer: 10.50 + 2 × 6.00 = $22.50.
        Assert.Equal("$22.50", rows[3][7]);

        var other = app.Admin();                                        // the same order, loaded in a second window
        var late = other.Post(other.Get("SalesUsingCO.aspx"), fields: new() { ["dd_Customer"] = customer }, eventTarget: "dd_Customer");
        // The second window loads the same order with the warehouse already set.
        late = other.Post(late, "btn_AddItem", new() { ["txtCONumber"] = order, ["dd_Warehouse"] = warehouse });

        // The first window picks its warehouse by postback after the order lines are loaded.
        page = b.Post(page, fields: new() { ["dd_Warehouse"] = warehouse }, eventTarget: "dd_Warehouse");
        // A cheque payment also posts the cheque number and the received date, both read back
        // below.
        page = b.Post(page, "btnCompleteSale", new()
        {
            ["DDPaymentType"] = ValueOf(page, "DDPaymentType", "Cheque"), ["DDPaymentStatus"] = ValueOf(page, "DDPaymentStatus", "Fully Paid"),
            ["txtChequeNumber"] = "CH-77", ["txtChequeReceivedDate"] = "2034-06-02", ["TxtSaleDate"] = "2034-06-01", ["txtNotes"] = "from the order",
        });
        Assert.Equal("Sale Completed", page.Alert);
        // The later completion of the same order is refused because its lines are already sold.
        late = other.Post(late, "btnCompleteSale", new()
        {
            ["DDPaymentType"] = ValueOf(late, "DDPaymentType", "Cash"), ["DDPaymentStatus"] = ValueOf(late, "DDPaymentStatus", "UnPaid"), ["TxtSaleDate"] = "2034-06-03",
        });
        Assert.Equal("Some or all ordered items have been sold already", late.Alert);
        var header = app.Scalar("SELECT MAX(ID) FROM Tbl_SaleHeader WHERE CustomerID = @c", ("@c", customer))!;
        Assert.Equal("CH-77|2034-06-02 00:00:00.000|from the order|" + warehouse,
            app.Scalar("SELECT ChequeNumber || '|' || ReceivedDate || '|' || Notes || '|' || WarehouseID FROM Tbl_SaleHeader WHERE ID = @h", ("@h", header)));
        // Only two detail rows exist under the one header.
        Assert.Equal(2L, app.Scalar("SELECT COUNT(*) FROM Tbl_SaleDetail WHERE HeaderID = @h", ("@h", header)));
        // The sale adds 3 and 2 to QtySale and takes the same amounts off QtyReservedForSale,
        // which ends at -3 and -2.
        Assert.Equal((3L, -3L), (app.Inventory("QtySale", first, warehouse), app.Inventory("QtyReservedForSale", first, warehouse)));
        Assert.Equal((2L, -2L), (app.Inventory("QtySale", second, warehouse), app.Inventory("QtyReservedForSale", second, warehouse)));
        // Both lines of the order are marked Sold.
        Assert.Equal(2L, app.Scalar("SELECT COUNT(*) FROM Tbl_CustomerOrderDetail WHERE HeaderID = @o AND ProductionOrderStatus = 'Sold'", ("@o", order)));

        // Loading the sold order anew is refused at Add Item as well.
        page = b.Post(b.Get("SalesUsingCO.aspx"), fields: new() { ["dd_Customer"] = customer }, eventTarget: "dd_Customer");
        page = b.Post(page, "btn_AddItem", new() { ["txtCONumber"] = order });
        Assert.Equal("Some or all ordered items have been sold already", page.Alert);
    }
}
