/*
 * Tests the customer and employee pages end to end through posts of the real forms, checking
 * results on the pages, in the SQLite file and in the mail files of the run directory. TheShop
 * builds the common data once through the staff pages and caches it in a static field, so every
 * test calls it first and relies on the same products, employee, customer and orders; tests
 * needing other data add their own customer. Run puts a six-character suffix into every code and
 * name, so searches by prefix or description match only rows this class made.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace PelneTo.Tests;

/// <summary>EmployeeProductList, CustomerPriceList, CustomerOrderForm (and its e-mail), CustomerOrderHistory, CustomerOrders.</summary>
[Collection("app")]
public class CustomerSideTests(AppFixture app)
{
    static readonly string Run = Guid.NewGuid().ToString("N")[..6];
    /// <summary>
    /// Filled by the first test that calls TheShop and reused by the rest; xUnit runs the tests of
    /// one class one at a time, so a single call builds it.
    /// </summary>
    static Shop? shop;

    /// <summary>Made once through the staff pages: 11 in-use products, an employee, and a customer with 11 orders.</summary>
    sealed record Shop(string Prefix, string Employee, string Customer, string CustomerName, List<long> Orders);

    Shop TheShop()
    {
        if (shop != null) return shop;
        var admin = app.NewBrowser();
        admin.LogIn();
        string prefix = "S" + Run;
        // Products 00 to 10 get retail prices 10.25 to 20.25, and AddProduct sets wholesale to the
        // code's number plus .50, so product 03 costs 3.50 wholesale.
        for (int i = 0; i < 11; i++) AddProduct(admin, $"{prefix}{i:D2}", $"Shop thing {Run} {i:D2}", retail: $"{10 + i}.25");
        // A discontinued product matches the same prefix and description, so the searches below
        // check that it is left out.
        AddProduct(admin, $"{prefix}99", $"Shop thing {Run} 99", retail: "1.00", status: "Discontinued");
        var employee = "emp" + Run;
        var page = admin.Post(admin.Get("NewEditEmployee.aspx?ID=-1"), "AddNew", new()
        {
            ["tb_EmployeeFirstName"] = "Eve", ["tb_EmployeeLastName"] = "Kiosk" + Run, ["tb_UserName"] = employee,
            ["tb_Password"] = "pw" + Run, ["txtSalary"] = "10",
        });
        Assert.Equal("Employee Details Saved", page.Alert);
        var customer = "shop" + Run;
        AddCustomer(admin, customer, "Sam", "Shopper" + Run, "RetailPrice");
        var buyer = app.NewBrowser();
        CustomerLogIn(buyer, customer);
        var orders = new List<long>();
        // Order i holds two of product i and one of the next product, wrapping round: order 10 has
        // two of 10 at 20.25 and one of 00 at 10.25, totalling 50.75, and product 05 appears only
        // in orders 4 and 5.
        for (int i = 0; i < 11; i++) orders.Add(PlaceOrder(buyer, customer, ($"{prefix}{i:D2}", "2"), ($"{prefix}{(i + 1) % 11:D2}", "1")));
        return shop = new Shop(prefix, employee, customer, "Sam Shopper" + Run, orders);
    }

    [Fact]
    public void EmployeeLogsInSearchesSortsPagesAndLogsOut()
    {
        var s = TheShop();
        var b = app.NewBrowser();
        var page = b.Get("EmployeeProductList.aspx");
        Assert.True(page.Doc.GetElementById("btn_GetProducts")!.HasAttribute("disabled"));
        page = b.Post(page, "btn_LogIn", new() { ["tb_UserName"] = s.Employee, ["tb_Password"] = "wrong" });
        Assert.Equal("User Name or Password is incorrect.", page.Alert);
        page = b.Post(page, "btn_LogIn", new() { ["tb_UserName"] = s.Employee, ["tb_Password"] = "pw" + Run });
        Assert.Null(page.Alert);

        page = b.Post(page, "btn_GetProducts", new() { ["txtCode"] = s.Prefix });
        // The grid shows ten rows a page, so 00 to 09 appear and 10 waits on page 2; the code is
        // in each row's second cell.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => $"{s.Prefix}{i:D2}"), DataRows(page, "ProductsGrid").Select(r => r[1]));
        Assert.Equal(new[] { "Code", "Description", "Measure", "Weight" }, page.Rows("ProductsGrid")[0][1..]);
        page = b.ClickLink(page, "Code", "ProductsGrid");
        // The first click on the header sorts by code and the second reverses it, so 10 comes
        // first and the one left for page 2 is 00.
        page = b.ClickLink(page, "Code", "ProductsGrid");
        Assert.Equal($"{s.Prefix}10", DataRows(page, "ProductsGrid")[0][1]);
        page = b.ClickLink(page, "2", "ProductsGrid");
        Assert.Equal($"{s.Prefix}00", Assert.Single(DataRows(page, "ProductsGrid"))[1]);

        page = b.Post(page, "btn_GetProducts", new() { ["txtCode"] = "", ["txtDescription"] = $"Shop thing {Run} 0" });
        Assert.Equal(10, DataRows(page, "ProductsGrid").Count);   // 00-09; the discontinued 99 never shows
        // Both filters fit only product 10, so exactly one row comes back.
        page = b.Post(page, "btn_GetProducts", new() { ["txtCode"] = s.Prefix + "1", ["txtDescription"] = $"Shop thing {Run} 1" });
        Assert.Equal($"{s.Prefix}10", Assert.Single(DataRows(page, "ProductsGrid"))[1]);

        page = b.Post(page, "LogOut");
        Assert.Empty(DataRows(page, "ProductsGrid"));
        Assert.True(page.Doc.GetElementById("btn_GetProducts")!.HasAttribute("disabled"));
    }

    [Fact]
    public void CustomerSearchesOwnPriceListAndOpensOrderPages()
    {
        var s = TheShop();
        var b = app.NewBrowser();
        var page = CustomerLogIn(b, s.Customer);
        page = b.Post(page, "btn_GetPriceList", new() { ["txtCode"] = s.Prefix });
        var rows = DataRows(page, "ProductsGrid");
        Assert.Equal(10, rows.Count);
        // This customer is on the retail price list, so 00 shows its retail 10.25; the first cell
        // is skipped.
        Assert.Equal(new[] { $"{s.Prefix}00", $"Shop thing {Run} 00", "pc", "1", "10.25" }, rows[0][1..]);
        page = b.ClickLink(page, "Price", "ProductsGrid");
        page = b.ClickLink(page, "Price", "ProductsGrid");
        // Two clicks on Price sort descending, so 20.25 (product 10) leads and page 2 holds the
        // cheapest, 10.25.
        Assert.Equal("20.25", DataRows(page, "ProductsGrid")[0][5]);
        page = b.ClickLink(page, "2", "ProductsGrid");
        Assert.Equal("10.25", Assert.Single(DataRows(page, "ProductsGrid"))[5]);

        page = b.Post(page, AddButton(page, $"{s.Prefix}00"));
        Assert.EndsWith("/CustomerOrderForm.aspx", page.Url.AbsolutePath);
        Assert.Equal($"{s.Prefix}00", page.Value("txtCode"));
        page = b.Post(page, "btnToProductsList");
        Assert.Equal(10, DataRows(page, "ProductsGrid").Count);   // the last search again
        page = b.Post(page, "btnCurrentOrder");
        Assert.Equal("?ID=-1", page.Url.Query);
        page = b.Post(b.Get("CustomerPriceList.aspx"), "btnOrderHistory");
        Assert.EndsWith("/CustomerOrderHistory.aspx", page.Url.AbsolutePath);

        page = b.Post(b.Get("CustomerPriceList.aspx"), "LogOut");
        Assert.True(page.Doc.GetElementById("btnOrderHistory")!.HasAttribute("disabled"));
        // A customer page opened after logout sends the browser back to the price list.
        Assert.EndsWith("/CustomerPriceList.aspx", b.Get("CustomerOrderForm.aspx?ID=-1").Url.AbsolutePath);
    }

    [Fact]
    public void WrongCustomerPasswordIsRefused()
    {
        var s = TheShop();
        var b = app.NewBrowser();
        var page = b.Post(b.Get("CustomerPriceList.aspx"), "btn_LogIn", new() { ["tb_UserName"] = s.Customer, ["tb_Password"] = "wrong" });
        Assert.Equal("User Name or Password is incorrect.", page.Alert);
        Assert.True(page.Doc.GetElementById("btn_GetPriceList")!.HasAttribute("disabled"));
        Assert.EndsWith("/CustomerPriceList.aspx", b.Get("CustomerOrderHistory.aspx").Url.AbsolutePath);
    }

    [Fact]
    public void CustomerFillsCartAndPlacesOrderThatIsStoredShownAndMailed()
    {
        var s = TheShop();
        var admin = app.NewBrowser();
        admin.LogIn();
        var user = "cart" + Run;
        // A separate customer on the wholesale list keeps this test's cart and order apart from
        // the shared customer's eleven orders.
        AddCustomer(admin, user, "Carl", "Cart" + Run, "WholesalePrice");
        var b = app.NewBrowser();
        CustomerLogIn(b, user);
        var list = b.Post(b.Get("CustomerPriceList.aspx"), "btn_GetPriceList", new() { ["txtCode"] = s.Prefix });

        var form = b.Post(list, AddButton(list, $"{s.Prefix}03"));
        // The order form is filled from the chosen product, with the wholesale price 3.50 for code
        // 03.
        Assert.Equal(new[] { $"{s.Prefix}03", $"Shop thing {Run} 03", "pc", "3.50" },
            new[] { "txtCode", "txtDescription", "txtMeasure", "txtUnitPrice" }.Select(f => form.Value(f)));
        Assert.Equal("Please enter Quantity as Number", b.Post(form, "btnAddToOrder", new() { ["txtQuantity"] = "two" }).Alert);
        form = b.Post(form, "btnAddToOrder", new() { ["txtQuantity"] = "2", ["txtNotes"] = "red" });
        form = AddToCart(b, $"{s.Prefix}03", "3");
        form = AddToCart(b, $"{s.Prefix}04", "1");
        form = AddToCart(b, $"{s.Prefix}05", "4");
        // The two adds of 03 (2, then 3) show as one line: 5 × 3.50 = 17.50; then 1 × 4.50 and 4 ×
        // 5.50 = 22.00, so the footer's total is 44.00.
        Assert.Equal(new[] { "5:17.50", "1:4.50", "4:22.00" }, DataRows(form, "OrderGrid").Select(r => r[6] + ":" + r[8]));
        Assert.Equal("$44.00", form.Rows("OrderGrid")[^1][8]);
        // Deleting 05 leaves 17.50 + 4.50 = 22.00.
        form = ClickInRow(b, form, "OrderGrid", $"{s.Prefix}05", "Delete");
        Assert.Equal(new[] { $"{s.Prefix}03", $"{s.Prefix}04" }, DataRows(form, "OrderGrid").Select(r => r[2]));
        Assert.Equal("$22.00", form.Rows("OrderGrid")[^1][8]);

        form = b.Post(form, "btnPlaceOrder");
        Assert.Equal("Yours Orders are Placed", form.Alert);
        Assert.Empty(DataRows(form, "OrderGrid"));
        long order = LastOrder(user);
        // Placing the order empties the cart and stores two detail lines with status
        // NotOrderedYet, keeping the notes given on the first add of 03.
        Assert.Equal(2L, app.Scalar("select count(*) from Tbl_CustomerOrderDetail where HeaderID=@h and ProductionOrderStatus='NotOrderedYet'", ("@h", order)));
        Assert.Equal(22.0, Convert.ToDouble(app.Scalar("select sum(TotalPrice) from Tbl_CustomerOrderDetail where HeaderID=@h", ("@h", order))));
        Assert.Equal("red", app.Scalar("select Notes from Tbl_CustomerOrderDetail where HeaderID=@h and Code=@c", ("@h", order), ("@c", $"{s.Prefix}03")));

        // Single fails unless exactly one mail file mentions this order number, and \b stops order
        // 12 from matching 123.
        var mail = Directory.GetFiles(Path.Combine(app.RunDir, "mail"), "*.eml").Select(File.ReadAllText)
            .Single(m => Regex.IsMatch(m, $@"Order Number : {order}\b"));
        // Long headers are folded across lines, so CRLF followed by a space or tab is removed
        // before the subject is matched.
        Assert.Contains("Subject: Received Customer Order from  Carl Cart" + Run, Regex.Replace(mail, @"\r\n(?=[ \t])", ""));
        Assert.Contains("To: owner@mail.example", mail);

        var history = b.Post(b.Get("CustomerPriceList.aspx"), "btnOrderHistory");
        Assert.Equal(order.ToString(), Assert.Single(DataRows(history, "OrderHeadersGrid"))[1]);
        var staff = admin.Post(admin.Get("CustomerOrders.aspx"), "btnSearch", new() { ["txtOrderID"] = order.ToString() });
        Assert.Equal("Carl Cart" + Run, Assert.Single(DataRows(staff, "OrderHeadersGrid"))[2]);
    }

    [Fact]
    public async Task CustomerSeesOrderHistoryAndLines()
    {
        var s = TheShop();
        var b = app.NewBrowser();
        CustomerLogIn(b, s.Customer);
        var page = b.Get("CustomerOrderHistory.aspx");
        // Page 1 of the history lists the ten earliest of the shared customer's orders in the
        // order they were placed, and page 2 the eleventh.
        Assert.Equal(s.Orders.Take(10).Select(o => o.ToString()), DataRows(page, "OrderHeadersGrid").Select(r => r[1]));
        page = b.ClickLink(page, "2", "OrderHeadersGrid");
        Assert.Equal(s.Orders[10].ToString(), Assert.Single(DataRows(page, "OrderHeadersGrid"))[1]);
        page = b.ClickLink(page, "Order Number", "OrderHeadersGrid");
        page = b.ClickLink(page, "Order Number", "OrderHeadersGrid");
        Assert.Equal(s.Orders[10].ToString(), DataRows(page, "OrderHeadersGrid")[0][1]);

        page = ClickInRow(b, page, "OrderHeadersGrid", s.Orders[10].ToString(), "Select");
        Assert.Contains($"Order Number: {s.Orders[10]}", page.Doc.QuerySelector("#OrderDetailGrid caption")!.TextContent);
        // Order 10's lines: two of 10 at 20.25 = 40.50 and one of 00 at 10.25.
        Assert.Equal(new[] { $"{s.Prefix}10:2:20.25:40.50", $"{s.Prefix}00:1:10.25:10.25" },
            DataRows(page, "OrderDetailGrid").Select(r => $"{r[1]}:{r[5]}:{r[6]}:{r[7]}"));
        Assert.Equal(10, DataRows(page, "OrderHeadersGrid").Count);   // the orders stay listed
        page = b.ClickLink(page, "Code", "OrderDetailGrid");
        Assert.Equal($"{s.Prefix}00", DataRows(page, "OrderDetailGrid")[0][1]);

        // The same Select sent without the login (no session cookie) gets the redirect and none of the order's lines.
        using var noLogin = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });
        // Select$0 asks the grid for its first row's Select, the same postback the logged-in click
        // above made on the row now sorted first.
        var form = page.FormValues();
        (form["__EVENTTARGET"], form["__EVENTARGUMENT"]) = ("OrderHeadersGrid", "Select$0");
        var response = await noLogin.PostAsync(page.Url, new FormUrlEncodedContent(form.Select(f => KeyValuePair.Create(f.Key, f.Value ?? ""))));
        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        Assert.DoesNotContain(s.Prefix, await response.Content.ReadAsStringAsync());

        page = b.Post(page, "LogOut");
        Assert.EndsWith("/CustomerPriceList.aspx", page.Url.AbsolutePath);
    }

    [Fact]
    public void StaffSearchesCustomerOrdersSeesLinesAndExports()
    {
        var s = TheShop();
        var b = app.NewBrowser();
        b.LogIn();
        var page = b.Get("CustomerOrders.aspx");
        // The customer's ID is taken from the dropdown option whose text is the full name.
        var customerId = page.Options("dd_Customer").Single(o => o.Text == s.CustomerName).Value;
        Assert.Equal("Enter valid Order Number", b.Post(page, "btnSearch", new() { ["txtOrderID"] = "x" }).Alert);

        page = b.Post(page, "btnSearch", new() { ["dd_Customer"] = customerId });
        // Ten of the customer's eleven orders fill page 1; page 2 holds the last one.
        Assert.Equal(10, DataRows(page, "OrderHeadersGrid").Count);
        page = b.ClickLink(page, "2", "OrderHeadersGrid");
        Assert.Single(DataRows(page, "OrderHeadersGrid"));
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        page = b.Post(page, "btnSearch", new() { ["txtOrderID"] = s.Orders[4].ToString() });
        Assert.Equal(s.Orders[4].ToString(), Assert.Single(DataRows(page, "OrderHeadersGrid"))[1]);
        // Order 4 holds products 04 and 05 and order 5 holds 05 and 06; sorting both sides
        // compares the sets whatever order the grid uses.
        var twoOrders = new[] { s.Orders[4].ToString(), s.Orders[5].ToString() }.Order();   // the two with product 05
        page = b.Post(page, "btnSearch", new() { ["dd_Customer"] = customerId, ["txtOrderDateStart"] = today, ["txtOrderDateEnd"] = today, ["txtCode"] = $"{s.Prefix}05" });
        Assert.Equal(twoOrders, DataRows(page, "OrderHeadersGrid").Select(r => r[1]).Order());
        page = b.Post(page, "btnSearch", new() { ["txtDescription"] = $"{Run} 05", ["DDStatus"] = "NotOrderedYet" });
        Assert.Equal(twoOrders, DataRows(page, "OrderHeadersGrid").Select(r => r[1]).Order());
        // All lines are still NotOrderedYet, so filtering by the other status finds nothing.
        page = b.Post(page, "btnSearch", new() { ["txtDescription"] = $"{Run} 05", ["DDStatus"] = "OrderedOrAvailable" });
        Assert.Empty(DataRows(page, "OrderHeadersGrid"));
        page = b.Post(page, "btnSearch", new() { ["dd_Customer"] = customerId, ["DDStatus"] = "0" });
        page = b.ClickLink(page, "Order Number", "OrderHeadersGrid");
        page = b.ClickLink(page, "Order Number", "OrderHeadersGrid");
        // After two clicks on Order Number the highest, order 10, is first.
        Assert.Equal(s.Orders[10].ToString(), DataRows(page, "OrderHeadersGrid")[0][1]);

        page = ClickInRow(b, page, "OrderHeadersGrid", s.Orders[10].ToString(), "Select");
        Assert.Contains($"Customer: {s.CustomerName}", page.Doc.QuerySelector("#OrderDetailGrid caption")!.TextContent);
        Assert.Equal(new[] { $"{s.Prefix}10:2:40.50:NotOrderedYet", $"{s.Prefix}00:1:10.25:NotOrderedYet" },
            DataRows(page, "OrderDetailGrid").Select(r => $"{r[1]}:{r[5]}:{r[7]}:{r[8]}"));
        var footer = page.Rows("OrderDetailGrid")[^1];
        // The footer sums the lines: 2 + 1 = 3 items and 40.50 + 10.25 = 50.75.
        Assert.Equal(("3", "$50.75"), (footer[5], footer[7]));

        var xls = b.Post(page, "btnExportToExcel");
        Assert.Equal("application/vnd.ms-excel", xls.ContentType);
        // The export is read as UTF-16; it must carry the lines but not the page's form controls.
        var text = System.Text.Encoding.Unicode.GetString(xls.Body);
        Assert.Contains($"{s.Prefix}10", text);
        Assert.DoesNotContain("btnSearch", text);
        page = b.ClickLink(page, "Code", "OrderDetailGrid");
        Assert.Equal($"{s.Prefix}00", DataRows(page, "OrderDetailGrid")[0][1]);
    }

    // ---- helpers: everything goes through the pages ----

    static void AddProduct(Browser admin, string code, string description, string retail, string status = "InUse")
    {
        // Wholesale is the code's last two digits plus .50, so 03 gives 3.50; codes ending in 99
        // get 1.
        var page = admin.Post(admin.Get("NewEditProduct.aspx"), "AddNew", new()
        {
            ["tb_Code"] = code, ["tb_Description"] = description, ["txtMeasure"] = "pc", ["txtWeight"] = "1",
            ["txtWholesalePrice"] = code.EndsWith("99") ? "1" : $"{int.Parse(code[^2..])}.50", ["txtRetailPrice"] = retail, ["DDStatus"] = status,
        });
        Assert.Equal("Product Details Saved", page.Alert);
    }

    static void AddCustomer(Browser admin, string user, string first, string last, string priceList)
    {
        var page = admin.Post(admin.Get("NewEditContact.aspx?ID=-1"), "AddNew", new()
        {
            ["tb_ContactFirstName"] = first, ["tb_ContactLastName"] = last, ["txtuserName"] = user, ["txtPassword"] = "pw" + user, ["dd_PriceList"] = priceList,
        });
        Assert.Equal("Contact Added", page.Alert);
    }

    static Page CustomerLogIn(Browser b, string user)
    {
        // Every customer's password is pw followed by the user name, as AddCustomer sets it; a
        // null alert means the login was accepted.
        var page = b.Post(b.Get("CustomerPriceList.aspx"), "btn_LogIn", new() { ["tb_UserName"] = user, ["tb_Password"] = "pw" + user });
        Assert.Null(page.Alert);
        return page;
    }

    /// <summary>From the price list, searched by the product's code: Add, then Add to Order with a quantity.</summary>
    static Page AddToCart(Browser b, string code, string quantity)
    {
        var list = b.Post(b.Get("CustomerPriceList.aspx"), "btn_GetPriceList", new() { ["txtCode"] = code });
        var form = b.Post(list, AddButton(list, code));
        return b.Post(form, "btnAddToOrder", new() { ["txtQuantity"] = quantity });
    }

    long PlaceOrder(Browser b, string user, params (string Code, string Quantity)[] lines)
    {
        // At least one line is needed: with none, form is still null when it is posted.
        Page form = null!;
        foreach (var (code, quantity) in lines) form = AddToCart(b, code, quantity);
        Assert.Equal("Yours Orders are Placed", b.Post(form, "btnPlaceOrder").Alert);
        return LastOrder(user);
    }

    /// <summary>
    /// Takes the highest header ID among the orders of the customer with this user name.
    /// </summary>
    long LastOrder(string user) => (long)app.Scalar(
        "select max(H.CustomerOrderHeaderID) from Tbl_CustomerOrderHeader H join Tbl_Customers C on C.ID=H.CustomerID where C.UserName=@u", ("@u", user))!;

    /// <summary>
    /// Finds the first grid row with a cell equal to the code and returns the name of that row's
    /// first submit input, which Post then sends as the clicked button.
    /// </summary>
    static string AddButton(Page page, string code) =>
        page.Doc.QuerySelectorAll("#ProductsGrid tr").First(tr => tr.Children.Any(td => td.TextContent.Trim() == code))
            .QuerySelector("input[type=submit]")!.GetAttribute("name")!;

    /// <summary>The data rows of a grid: no header, pager or footer rows (a footer's second cell is empty).</summary>
    static List<List<string>> DataRows(Page page, string grid)
    {
        var table = page.Doc.GetElementById(grid);
        // Keeps only rows whose nearest table is the grid itself, so rows of a nested pager table
        // drop out, and rows with no th or inner table, which removes the header and the row
        // holding the pager; rows of one cell or with an empty second cell, such as a footer, drop
        // out as well.
        return table?.QuerySelectorAll("tr").Where(tr => tr.Closest("table") == table && tr.QuerySelector("th, table") == null)
            .Select(tr => tr.Children.Select(c => c.TextContent.Trim()).ToList())
            .Where(r => r.Count > 1 && r[1] != "").ToList() ?? new();
    }

    /// <summary>Clicks a postback link (Select, Delete) in the grid row that holds <paramref name="cellText"/>.</summary>
    static Page ClickInRow(Browser b, Page page, string grid, string cellText, string link)
    {
        // The first row with a cell exactly matching the text is used, so the text should be
        // unique in the grid.
        var row = page.Doc.GetElementById(grid)!.QuerySelectorAll("tr").First(tr => tr.Children.Any(td => td.TextContent.Trim() == cellText));
        var href = WebUtility.HtmlDecode(row.QuerySelectorAll("a").First(a => a.TextContent.Trim() == link).GetAttribute("href")!);
        var m = Regex.Match(href, @"__doPostBack\('([^']*)','([^']*)'\)");
        return b.Post(page, eventTarget: m.Groups[1].Value, eventArgument: m.Groups[2].Value);
    }
}
