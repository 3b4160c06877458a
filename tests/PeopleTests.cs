/*
 * Drives the contact and employee screens. Helpers add records through the NewEdit pages with
 * ID=-1, and the tests then search, sort, page, edit and delete through the grids, checking
 * Tbl_Customers, Tbl_Address and Tbl_Employees with app.Scalar. A random suffix from Unique goes
 * into every name and user name, so the rows made by one test can be picked out of shared grids
 * and tables. Where paging is tested, eleven records are made because the assertions expect ten
 * per page.
 */
using Xunit;

namespace PelneTo.Tests;

[Collection("app")]
public class PeopleTests(AppFixture app)
{
    /// <summary>
    /// These are the first 8 characters of a new GUID; the "N" format has no hyphens, so the suffix
    /// is hex digits only.
    /// </summary>
    static string Unique() => Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// ID=-1 opens the page for a new contact. The home and work first lines default to empty
    /// strings, and every contact gets the password pw1.
    /// </summary>
    static Page AddContact(Browser b, string first, string last, string user, string home = "", string work = "") =>
        b.Post(b.Get("NewEditContact.aspx?ID=-1"), "AddNew", new()
        {
            ["tb_ContactFirstName"] = first, ["tb_ContactLastName"] = last, ["txtuserName"] = user, ["txtPassword"] = "pw1",
            ["txtLine1"] = home, ["txtAdd2Line1"] = work,
        });

    static Page AddEmployee(Browser b, string first, string last, string user, bool admin = false, string salary = "12.5")
    {
        // The values are nullable strings to match what Browser.Post accepts, and the password is
        // always pw1, which the login test later uses.
        var fields = new Dictionary<string, string?>
        {
            ["tb_EmployeeFirstName"] = first, ["tb_EmployeeLastName"] = last, ["tb_UserName"] = user, ["tb_Password"] = "pw1", ["txtSalary"] = salary,
        };
        // A ticked box is posted as "on". Leaving the key out keeps the employee from being an
        // admin, and the no-admin login test depends on that.
        if (admin) fields["chkAdmin"] = "on";
        return b.Post(b.Get("NewEditEmployee.aspx?ID=-1"), "AddNew", fields);
    }

    /// <summary>The name of the Edit button in the grid row that shows <paramref name="text"/>.</summary>
    static string EditButton(Page page, string grid, string text) =>
        page.Doc.GetElementById(grid)!.QuerySelectorAll("tr").First(tr => tr.TextContent.Contains(text))
            .QuerySelector("input[value='Edit']")!.GetAttribute("name")!;

    /// <summary>
    /// Keeps cell index from rows long enough to have it and starting with prefix; the prefix
    /// filter drops header, pager and other tests' rows.
    /// </summary>
    static List<string> Column(Page page, string grid, int index, string prefix) =>
        page.Rows(grid).Where(r => r.Count > index && r[index].StartsWith(prefix)).Select(r => r[index]).ToList();

    [Fact]
    public void ContactsAreSearchedSortedPagedShownWithAddressesAndDeleted()
    {
        var b = app.NewBrowser(); b.LogIn();
        var u = Unique();
        // The first name carries i as two digits and the last name carries 10 - i, so first names
        // ascend while last names descend: i = 0 gives Cs..00 with L..10, and i = 10 gives Cs..10
        // with L..00. The user name uses i without padding.
        for (int i = 0; i < 11; i++) Assert.Equal("Contact Added", AddContact(b, $"Cs{u}{i:00}", $"L{u}{10 - i:00}", $"cs{u}{i}", $"Home{i}", $"Work{i}").Alert);

        var page = b.Post(b.Get("Contacts.aspx"), "Search", new() { ["tb_FirstName"] = $"Cs{u}" });
        // Eleven contacts match but only ten are shown, so the first page is full.
        Assert.Equal(10, Column(page, "CustomersGrid", 3, $"Cs{u}").Count);
        var row = page.Rows("CustomersGrid").First(r => r.Contains($"Cs{u}00"));
        // The last two cells of a row hold the home and work addresses, here Home0 and Work0.
        Assert.Contains("Home0", row[^2]);
        Assert.Contains("Work0", row[^1]);

        // Page 2 holds the one remaining match.
        page = b.ClickLink(page, "2", "CustomersGrid");
        Assert.Single(Column(page, "CustomersGrid", 3, $"Cs{u}"));

        // The search on last names is sorted by the Last Name header. The ten shown, L..00 to
        // L..09, must already be in ordinal order.
        page = b.ClickLink(b.Post(page, "Search", new() { ["tb_LastName"] = $"L{u}" }), "Last Name", "CustomersGrid");
        var lasts = Column(page, "CustomersGrid", 4, $"L{u}");
        Assert.Equal(10, lasts.Count);
        Assert.Equal(lasts.Order(StringComparer.Ordinal), lasts);

        page = b.Post(page, "Search", new() { ["tb_FirstName"] = $"Cs{u}05" });
        // EditButton finds the name of the Edit input in the row for Cs..05, and posting with that
        // name clicks it.
        page = b.Post(page, EditButton(page, "CustomersGrid", $"Cs{u}05"));
        Assert.EndsWith("NewEditContact.aspx", page.Url.AbsolutePath);
        // Contact 5's user name was built from i without padding, so it is cs..5, not cs..05.
        Assert.Equal($"cs{u}5", page.Value("txtuserName"));

        page = b.Post(b.Get("Contacts.aspx"), "Search", new() { ["tb_FirstName"] = $"Cs{u}05" });
        // The fresh search leaves only Cs..05's row, so the first Delete link removes that
        // contact.
        page = b.ClickLink(page, "Delete", "CustomersGrid");
        Assert.Equal("Contact Deleted", page.Alert);
        Assert.Equal(0L, app.Scalar("SELECT COUNT(*) FROM Tbl_Customers WHERE UserName = @u", ("@u", $"cs{u}5")));
    }

    [Fact]
    public void ContactIsAddedWithTwoAddressesAndEdited()
    {
        var b = app.NewBrowser(); b.LogIn();
        var u = Unique();
        var page = b.Post(b.Get("Contacts.aspx"), "AddNew2");
        Assert.EndsWith("NewEditContact.aspx", page.Url.AbsolutePath);
        page = b.Post(page, "AddNew", new()
        {
            ["tb_ContactFirstName"] = "Ann", ["tb_ContactLastName"] = $"Ce{u}", ["txtuserName"] = $"Ce{u}", ["txtPassword"] = "secret",
            ["chkWholeSale"] = "on", ["dd_PriceList"] = "PriceList2", ["txtLine1"] = "1 Home St", ["txtCity"] = "Homeville",
            ["txtAdd2Line1"] = "2 Work Rd", ["txtAdd2City"] = "Worktown", ["txtEmail"] = "ann@example.com",
        });
        Assert.Equal("Contact Added", page.Alert);
        // The contact was typed with user name Ce.. but is looked up as ce.., so this lookup
        // expects the stored value or the comparison to match across case.
        var id = (long)app.Scalar("SELECT ID FROM Tbl_Customers WHERE UserName = @u", ("@u", $"ce{u}"))!;
        Assert.Equal("Homeville", app.Scalar("SELECT City FROM Tbl_Address WHERE CustomerID = @id AND AddressType = 'Home'", ("@id", id)));
        Assert.Equal("Worktown", app.Scalar("SELECT City FROM Tbl_Address WHERE CustomerID = @id AND AddressType = 'Work'", ("@id", id)));

        // Reopening the contact by ID shows the saved password and the work city in their boxes.
        page = b.Get($"NewEditContact.aspx?ID={id}");
        Assert.Equal("secret", page.Value("txtPassword"));
        Assert.Equal("Worktown", page.Value("txtAdd2City"));
        // Only the last name and home city are posted. The checks below expect the password and
        // price list to keep the values the page was loaded with.
        page = b.Post(page, "AddNew", new() { ["tb_ContactLastName"] = $"Edited{u}", ["txtCity"] = "Newtown" });
        Assert.Equal("Contact Updated", page.Alert);
        Assert.Equal($"Edited{u}", app.Scalar("SELECT LastName FROM Tbl_Customers WHERE ID = @id", ("@id", id)));
        Assert.Equal("secret", app.Scalar("SELECT Password FROM Tbl_Customers WHERE ID = @id", ("@id", id)));
        Assert.Equal("PriceList2", app.Scalar("SELECT PriceList FROM Tbl_Customers WHERE ID = @id", ("@id", id)));
        Assert.Equal("Newtown", app.Scalar("SELECT City FROM Tbl_Address WHERE CustomerID = @id AND AddressType = 'Home'", ("@id", id)));
    }

    [Fact]
    public void ContactWithEmptyFirstNameIsRefused()
    {
        var b = app.NewBrowser(); b.LogIn();
        var u = Unique();
        // An empty first name is refused and no customer row is written.
        Assert.Equal("Please provide a valid First Name", AddContact(b, "", "Nobody", $"cf{u}").Alert);
        Assert.Equal(0L, app.Scalar("SELECT COUNT(*) FROM Tbl_Customers WHERE UserName = @u", ("@u", $"cf{u}")));
    }

    [Fact]
    public void EmployeesAreSearchedSortedPagedEditedAndDeleted()
    {
        var b = app.NewBrowser(); b.LogIn();
        var u = Unique();
        // Same naming scheme as the contacts, except user names use two-digit indexes, es..00 to
        // es..10.
        for (int i = 0; i < 11; i++) Assert.Equal("Employee Details Saved", AddEmployee(b, $"Es{u}{i:00}", $"L{u}{10 - i:00}", $"es{u}{i:00}").Alert);

        var page = b.Post(b.Get("Employee.aspx"), "btnSearch", new() { ["tb_First"] = $"Es{u}" });
        Assert.Equal(10, Column(page, "EmployeesGrid", 3, $"Es{u}").Count);
        page = b.ClickLink(page, "2", "EmployeesGrid");
        Assert.Single(Column(page, "EmployeesGrid", 3, $"Es{u}"));

        // The last-name search is sorted by the Last Name header, and the first page must be in
        // ordinal order.
        page = b.ClickLink(b.Post(page, "btnSearch", new() { ["tb_Last"] = $"L{u}" }), "Last Name", "EmployeesGrid");
        var lasts = Column(page, "EmployeesGrid", 4, $"L{u}");
        Assert.Equal(10, lasts.Count);
        Assert.Equal(lasts.Order(StringComparer.Ordinal), lasts);

        page = b.Post(page, "btnSearch", new() { ["tb_User"] = $"es{u}03" });
        // Searching for user es..03 leaves one employee row; column 5 is the user name.
        Assert.Single(Column(page, "EmployeesGrid", 5, $"es{u}"));
        page = b.Post(page, EditButton(page, "EmployeesGrid", $"es{u}03"));
        Assert.EndsWith("NewEditEmployee.aspx", page.Url.AbsolutePath);
        Assert.Equal($"Es{u}03", page.Value("tb_EmployeeFirstName"));

        page = b.Post(b.Get("Employee.aspx"), "btnSearch", new() { ["tb_User"] = $"es{u}04" });
        page = b.ClickLink(page, "Delete", "EmployeesGrid");
        // After the delete, the grid shows no row with this test's suffix and the table has no
        // such user.
        Assert.Empty(Column(page, "EmployeesGrid", 5, $"es{u}"));
        Assert.Equal(0L, app.Scalar("SELECT COUNT(*) FROM Tbl_Employees WHERE UserName = @u", ("@u", $"es{u}04")));
    }

    [Fact]
    public void EmployeeIsAddedAndEdited()
    {
        var b = app.NewBrowser(); b.LogIn();
        var u = Unique();
        var page = b.Post(b.Get("Employee.aspx"), "AddNew");
        Assert.EndsWith("NewEditEmployee.aspx", page.Url.AbsolutePath);
        page = b.Post(page, "AddNew", new()
        {
            ["tb_EmployeeFirstName"] = "Bob", ["tb_EmployeeLastName"] = $"Ea{u}", ["tb_UserName"] = $"Ea{u}", ["tb_Password"] = "pw",
            ["txtSalary"] = "20.5", ["chkAdmin"] = "on",
        });
        Assert.Equal("Employee Details Saved", page.Alert);
        var id = (long)app.Scalar("SELECT ID FROM Tbl_Employees WHERE UserName = @u", ("@u", $"ea{u}"))!;
        // The posted salary of 20.5 is stored as SalaryPerHour, and the ticked box is stored as
        // IsAdmin 1.
        Assert.Equal(20.5, Convert.ToDouble(app.Scalar("SELECT SalaryPerHour FROM Tbl_Employees WHERE ID = @id", ("@id", id))));
        Assert.Equal(1L, Convert.ToInt64(app.Scalar("SELECT IsAdmin FROM Tbl_Employees WHERE ID = @id", ("@id", id))));

        page = b.Get($"NewEditEmployee.aspx?ID={id}");
        Assert.Equal("pw", page.Value("tb_Password"));
        // Posting chkAdmin as null unticks it. The update must clear IsAdmin and must not add a
        // second row with the same user name.
        page = b.Post(page, "AddNew", new() { ["tb_EmployeeLastName"] = $"Edited{u}", ["chkAdmin"] = null });
        Assert.Equal("Employee Details Saved", page.Alert);
        Assert.Equal($"Edited{u}", app.Scalar("SELECT LastName FROM Tbl_Employees WHERE ID = @id", ("@id", id)));
        Assert.Equal(0L, Convert.ToInt64(app.Scalar("SELECT IsAdmin FROM Tbl_Employees WHERE ID = @id", ("@id", id))));
        Assert.Equal(1L, app.Scalar("SELECT COUNT(*) FROM Tbl_Employees WHERE UserName = @u", ("@u", $"ea{u}")));
    }

    [Fact]
    public void SecondEmployeeWithTakenUserNameIsRefused()
    {
        var b = app.NewBrowser(); b.LogIn();
        var u = Unique();
        Assert.Equal("Employee Details Saved", AddEmployee(b, "First", "One", $"et{u}").Alert);
        // ET.. differs from et.. only in case yet is refused as taken, and only one row remains.
        Assert.Equal("Username exists already", AddEmployee(b, "Second", "Two", $"ET{u}").Alert);
        Assert.Equal(1L, app.Scalar("SELECT COUNT(*) FROM Tbl_Employees WHERE UserName = @u", ("@u", $"et{u}")));
    }

    [Fact]
    public void EmployeeWithNonNumericSalaryIsRefused()
    {
        var b = app.NewBrowser(); b.LogIn();
        var u = Unique();
        // A salary that is not a number is refused and nothing is stored.
        Assert.Equal("Please provide a valid Employee Salary", AddEmployee(b, "Pay", "Less", $"ep{u}", salary: "ten").Alert);
        Assert.Equal(0L, app.Scalar("SELECT COUNT(*) FROM Tbl_Employees WHERE UserName = @u", ("@u", $"ep{u}")));
    }

    [Fact]
    public void EmployeeWithoutAdminFlagCannotLogIn()
    {
        var b = app.NewBrowser(); b.LogIn();
        var u = Unique();
        Assert.Equal("Employee Details Saved", AddEmployee(b, "Plain", "Worker", $"en{u}").Alert);
        // A new session logs in as the non-admin with the pw1 password set by AddEmployee and is
        // denied.
        Assert.Equal("Access Denied", app.NewBrowser().LogIn($"en{u}", "pw1").Alert);
    }
}
