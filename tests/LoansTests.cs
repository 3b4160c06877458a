/*
 * Runs the loan and return screens end to end through a scripted browser. Each test builds a
 * customer, a warehouse and two stocked products with Setup, and lends goods through NewLoan with
 * MakeLoan. It then checks alerts, grid rows, and stored quantities read back with app.Scalar and
 * app.Inventory. Some tests open a second admin session on the same data and submit its page only
 * after the first session has finished, so the later, stale submit must be refused.
 */
using Xunit;
using static PelneTo.Tests.Steps;

namespace PelneTo.Tests;

/// <summary>Jobs 30-33: Loans, NewLoan, Returns, NewReturn.</summary>
[Collection("app")]
public class LoansTests(AppFixture app)
{
    /// <summary>A customer on the wholesale list, a warehouse, and two products with 10 in stock each.</summary>
    (string Customer, string Warehouse, string Code1, string Code2) Setup(Browser b)
    {
        var (customer, _) = Customer(b, "WholesalePrice");
        var warehouse = Warehouse(b);
        var code1 = Product(b, "20", "30");
        var code2 = Product(b, "5", "8");
        // Both products start with 10 in this one warehouse, and the quantities the tests use are
        // set against that figure: 11 is too many, 4 leaves 6, and 10 empties code2.
        Stock(b, warehouse, code1, 10);
        Stock(b, warehouse, code2, 10);
        return (customer, warehouse, code1, code2);
    }

    /// <summary>Makes a loan of 4 of code1 and 10 of code2 through NewLoan; returns its number.</summary>
    string MakeLoan(Browser b, (string Customer, string Warehouse, string Code1, string Code2) s)
    {
        // Posting dd_Customer as the event target stands in for the dropdown's own postback, so
        // the page has loaded the customer before any line is added.
        var page = b.Post(b.Get("NewLoan.aspx"), fields: new() { ["dd_Customer"] = s.Customer }, eventTarget: "dd_Customer");
        page = AddLine(b, page, s.Warehouse, s.Code1, 4);
        // Lending all 10 of code2 leaves none free, which the concurrency check in the first test
        // relies on.
        page = AddLine(b, page, s.Warehouse, s.Code2, 10);
        page = b.Post(page, "btnCompleteLoan", new() { ["TxtLoanDate"] = "2026-12-01", ["txtNotes"] = "trade fair" });
        Assert.Equal("Loan Completed", page.Alert);
        // The label text is split at the colons and the second part, trimmed, is the loan number;
        // a label with no colon would make the index throw.
        return page.Text("LblLoanNumber").Split(':')[1].Trim();
    }

    [Fact]
    public void NewLoanSendsStockOutAndRefusesMoreThanIsFree()
    {
        var b = app.Admin();
        var s = Setup(b);
        var page = b.Post(b.Get("NewLoan.aspx"), fields: new() { ["dd_Customer"] = s.Customer }, eventTarget: "dd_Customer");
        // 11 is one more than the 10 in stock, so the line is refused when it is added and no loan
        // is made.
        page = AddLine(b, page, s.Warehouse, s.Code1, 11);
        Assert.Equal("Entered quantity is not available in selected Warehouse", page.Alert);

        // A second admin session adds 1 of code2 while all 10 are still free, so that line is
        // accepted when added.
        var other = app.Admin();
        var late = other.Post(other.Get("NewLoan.aspx"), fields: new() { ["dd_Customer"] = s.Customer }, eventTarget: "dd_Customer");
        late = AddLine(other, late, s.Warehouse, s.Code2, 1);

        var loan = MakeLoan(b, s);
        // MakeLoan has since taken all 10 of code2, so the stale page can only be refused when the
        // loan is completed.
        late = other.Post(late, "btnCompleteLoan", new() { ["TxtLoanDate"] = "2026-12-02" });
        Assert.Equal($"Quantity Requested for Item \\u0027{s.Code2}\\u0027 is more than Physical Amount in Warehouse,Cant Make a Sale ", late.Alert);
        Assert.Equal(2L, app.Scalar("SELECT COUNT(*) FROM Tbl_LoanDetail WHERE HeaderID = @h AND Status = 'SentOnLoan'", ("@h", loan)));
        // 80 is the 4 lent times 20, the first figure Setup passed to Product for code1.
        Assert.Equal(80m, Convert.ToDecimal(app.Scalar("SELECT TotalCost FROM Tbl_LoanDetail WHERE HeaderID = @h AND Code = @c", ("@h", loan), ("@c", s.Code1))));
        // Code1 falls from 10 to 6 after lending 4, and code2 falls from 10 to 0; the refused late
        // loan moved nothing.
        Assert.Equal(6L, app.Inventory("PhysicalAmount", s.Code1, s.Warehouse));
        Assert.Equal(0L, app.Inventory("PhysicalAmount", s.Code2, s.Warehouse));
    }

    [Fact]
    public void LoansSearchShowsTheLoanAndItsLines()
    {
        var b = app.Admin();
        var s = Setup(b);
        var loan = MakeLoan(b, s);
        var page = b.Post(b.Get("Loans.aspx"), "Search", new() { ["dd_Customer"] = s.Customer });
        var rows = page.Rows("LoanHeaderGrid");
        // Skip(1) drops the header row, so exactly one loan matched the customer.
        Assert.Single(rows.Skip(1));
        Assert.Equal(loan, rows[1][2]);
        // Selecting the header fills the detail grid, and both lines should still show as out on
        // loan.
        page = b.ClickLink(page, "Select", "LoanHeaderGrid");
        var lines = page.Rows("LoanDetailGrid").Skip(1).ToList();
        Assert.Equal(2, lines.Count);
        Assert.All(lines, l => Assert.Equal("SentOnLoan", l[5]));
        // The Edit link leads back to NewLoan with the loan number in the ID query value.
        page = b.ClickLink(page, "Edit", "LoanHeaderGrid");
        Assert.EndsWith("/NewLoan.aspx?ID=" + loan, page.Url.ToString());
    }

    /// <summary>Edits line n of the NewReturn grid: returned, sold and total, then Update.</summary>
    static Page EditLine(Browser b, Page page, int n, int returned, int sold, string total)
    {
        // nth picks which row's Edit link is clicked. The code then takes the first three text
        // inputs in the grid as that row's returned, sold and total boxes, which assumes only the
        // edited row shows text inputs.
        page = b.ClickLink(page, "Edit", "DetailsGrid", nth: n);
        var boxes = page.Doc.QuerySelectorAll("#DetailsGrid input[type=text]").Select(i => i.GetAttribute("name")!).ToList();
        return b.ClickLink(page, "Update", "DetailsGrid", new() { [boxes[0]] = returned.ToString(), [boxes[1]] = sold.ToString(), [boxes[2]] = total });
    }

    /// <summary>
    /// Option values for payment type and status are looked up by their visible text with ValueOf,
    /// and both the return date and the sale date are posted.
    /// </summary>
    static Page CompleteReturn(Browser b, Page page, string warehouse) => b.Post(page, "btnCompleteReturn", new()
    {
        ["dd_Warehouse"] = warehouse, ["DDPaymentType"] = ValueOf(page, "DDPaymentType", "Cash"),
        ["DDPaymentStatus"] = ValueOf(page, "DDPaymentStatus", "UnPaid"), ["TxtReturnDate"] = "2026-12-10", ["txtSaleDate"] = "2026-12-10",
    });

    [Fact]
    public void NewReturnTakesBackPartAndSellsTheRest()
    {
        var b = app.Admin();
        var s = Setup(b);
        var loan = MakeLoan(b, s);
        var page = b.Post(b.Get("NewReturn.aspx"), fields: new() { ["dd_Customer"] = s.Customer }, eventTarget: "dd_Customer");
        // A loan number that is not a number is refused. That result page is dropped, and the next
        // post reuses the earlier page.
        Assert.Equal("Check Values Entered", b.Post(page, "btn_AddItem", new() { ["txtLoanNumber"] = "four" }).Alert);
        page = b.Post(page, "btn_AddItem", new() { ["txtLoanNumber"] = loan });
        // Two Edit links mean both lines of the loan were loaded into the return grid.
        Assert.Equal(2, page.Doc.QuerySelectorAll("#DetailsGrid a").Count(a => a.TextContent == "Edit"));

        // On row 0, 1 returned plus 1 sold is 2, which does not match the 4 lent, so the update is
        // refused.
        var refused = EditLine(b, page, 0, 1, 1, "20");
        Assert.Equal("Returned and Sale items not tallying with Loan items", refused.Alert);

        var other = app.Admin();                                        // the same loan, loaded in a second window
        var late = other.Post(other.Get("NewReturn.aspx"), fields: new() { ["dd_Customer"] = s.Customer }, eventTarget: "dd_Customer");
        // The second window prepares a full return of 4 and 10 before the first window completes,
        // so its later submit is stale.
        late = EditLine(other, other.Post(late, "btn_AddItem", new() { ["txtLoanNumber"] = loan }), 0, 4, 0, "0");
        late = EditLine(other, late, 1, 10, 0, "0");

        // Row 0 returns 3 and sells 1, which adds up to the 4 lent; row 1 returns all 10.
        page = EditLine(b, page, 0, 3, 1, "20");
        page = EditLine(b, page, 1, 10, 0, "0");
        page = CompleteReturn(b, page, s.Warehouse);
        Assert.Equal("Return Completed", page.Alert);
        // The stale return from the second window is refused because the first window has already
        // settled these lines.
        Assert.Equal("Some or all  items have been Returned/Sold already", CompleteReturn(other, late, s.Warehouse).Alert);

        // Code1 was at 6 after the loan, and the 3 returned bring it to 9 while the 1 sold is
        // recorded in QtySale; code2 is back at 10.
        Assert.Equal(9L, app.Inventory("PhysicalAmount", s.Code1, s.Warehouse));
        Assert.Equal(1L, app.Inventory("QtySale", s.Code1, s.Warehouse));
        Assert.Equal(10L, app.Inventory("PhysicalAmount", s.Code2, s.Warehouse));
        // No line of this loan is left in any status other than SoldOrReturned.
        Assert.Equal(0L, app.Scalar("SELECT COUNT(*) FROM Tbl_LoanDetail WHERE HeaderID = @h AND Status <> 'SoldOrReturned'", ("@h", loan)));

        page = b.Post(b.Get("NewReturn.aspx"), fields: new() { ["dd_Customer"] = s.Customer }, eventTarget: "dd_Customer");
        page = b.Post(page, "btn_AddItem", new() { ["txtLoanNumber"] = loan });
        // Loading a fully settled loan again is refused as soon as it is added.
        Assert.Equal("Some or all  items have been Returned/Sold already", page.Alert);

        page = b.Post(b.Get("Returns.aspx"), "Search", new() { ["dd_Customer"] = s.Customer });
        page = b.ClickLink(page, "Select", "ReturnHeaderGrid");
        var lines = page.Rows("ReturnDetailGrid").Skip(1).ToList();
        // Sorting by string length puts "3" before "10", which gives a fixed order to compare
        // whatever order the grid shows.
        Assert.Equal(new[] { "3", "10" }, lines.Select(l => l[2]).OrderBy(q => q.Length));
    }
}
