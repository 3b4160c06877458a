/*
 * End-to-end tests that drive the product, material and image pages through the fixture's browser
 * and then check the rendered pages, the alerts and the database rows read with the fixture's
 * Scalar. Each test logs in a new browser and creates its own rows under codes with random
 * suffixes, so data left by earlier tests or runs in the shared database does not collide with it.
 * The helpers build the new-product and add-material posts. ErrorLog's length is recorded before a
 * step and compared after it, to show the step logged no page errors.
 */
using Xunit;

namespace PelneTo.Tests;

/// <summary>
/// Joins the xUnit "app" collection, so tests in this collection do not run in parallel with each
/// other.
/// </summary>
[Collection("app")]
public class ProductsTests(AppFixture app)
{
    // A valid 1x1 PNG.
    static readonly byte[] Png = Convert.FromHexString(
        "89504E470D0A1A0A0000000D49484452000000010000000108060000001F15C489" +
        "0000000A49444154789C63000100000500010D0A2DB40000000049454E44AE426082");

    /// <summary>
    /// Appends the first 8 hex digits of a new GUID in upper case, e.g. "S" gives something like
    /// "S3F9A0C12", so a search by prefix matches only this test's rows.
    /// </summary>
    static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8].ToUpperInvariant();

    /// <summary>
    /// Each call returns a new logged-in browser, so no page state is shared between tests.
    /// </summary>
    Browser Admin()
    {
        var browser = app.NewBrowser();
        browser.LogIn();
        return browser;
    }

    /// <summary>
    /// Loads the blank form (ID=-1) and posts its AddNew button, returning the result page whose
    /// Alert callers check. The default prices of 23 and 10 give the 2.30 ratio used for product B
    /// below.
    /// </summary>
    static Page SaveNewProduct(Browser browser, string code, string wholesale = "23", string finalCost = "10",
        string status = "InUse", (string, string, byte[])? upload = null) =>
        browser.Post(browser.Get("NewEditProduct.aspx?ID=-1"), "AddNew", new()
        {
            ["tb_Code"] = code, ["tb_Description"] = "Desc " + code,
            ["txtWholesalePrice"] = wholesale, ["txtFinalCost"] = finalCost, ["DDStatus"] = status,
        }, upload: upload);

    /// <summary>
    /// The unit is always "kg"; an empty cost is passed through so the refusal can be tested.
    /// </summary>
    static Page AddMaterial(Browser browser, string description, string cost) =>
        browser.Post(browser.Get("Materials.aspx"), "btn_AddMaterial", new()
        {
            ["txtDescription"] = description, ["txtUnit"] = "kg", ["txtCost"] = cost,
        });

    /// <summary>The data rows of a grid (header, pager and footer left out).</summary>
    static List<List<string>> DataRows(Page page, string grid) =>
        page.Rows(grid).Skip(1).Where(r => r.Count > 4 && r[2] != "").ToList();

    /// <summary>What the pages have logged as errors so far in this run.</summary>
    string ErrorLog() => File.Exists(app.RunDir + "/www/App_Data/errors.log") ? File.ReadAllText(app.RunDir + "/www/App_Data/errors.log") : "";

    /// <summary>
    /// First throws if no ProductsGrid row contains the text, so a missing product fails the test
    /// here.
    /// </summary>
    static string? RowStyle(Page page, string text) =>
        page.Doc.QuerySelectorAll("#ProductsGrid tr").First(tr => tr.TextContent.Contains(text)).GetAttribute("style");

    [Fact]
    public void ProductsAreSearchedColouredSortedPagedAndOpened()
    {
        var browser = Admin();
        var prefix = Unique("S");
        SaveNewProduct(browser, prefix + "A", "10", "10");      // ratio 1.00
        SaveNewProduct(browser, prefix + "B", "23", "10");      // ratio 2.30
        SaveNewProduct(browser, prefix + "C", "30", "10");      // ratio 3.00
        SaveNewProduct(browser, prefix + "D", "30", "10", "Discontinued");
        // With A, B and C these give 11 in-use products under the prefix; D is excluded by the
        // default status filter.
        for (int i = 0; i < 8; i++) SaveNewProduct(browser, prefix + "P" + i);

        var page = browser.Get("Products.aspx");
        Assert.Equal("InUse", page.Value("DDStatus"));
        page = browser.Post(page, "btnSearch", new() { ["tb_ItemNo"] = prefix });
        // 11 rows match, but the grid shows 10 per page, so the first page is full.
        Assert.Equal(10, DataRows(page, "ProductsGrid").Count);
        Assert.DoesNotContain(DataRows(page, "ProductsGrid"), r => r[1] == prefix + "D");
        Assert.Contains(DataRows(page, "ProductsGrid"), r => r[1] == prefix + "A" && r.Contains("1.00"));
        // Ratios of 1.00, 2.30 and 3.00 are expected to give red, cyan and green rows.
        Assert.Equal("color:Red;", RowStyle(page, prefix + "A"));
        Assert.Equal("color:Cyan;", RowStyle(page, prefix + "B"));
        Assert.Equal("color:Green;", RowStyle(page, prefix + "C"));

        // "c " + code is the tail of "Desc " + code, so this checks a partial description match;
        // the empty DDStatus drops the status filter so the discontinued D is found.
        var any = browser.Post(page, "btnSearch", new() { ["tb_ItemDesc"] = "c " + prefix + "D", ["DDStatus"] = "" });
        Assert.Equal(prefix + "D", Assert.Single(DataRows(any, "ProductsGrid"))[1]);

        // The first click sorts by code ascending and the second reverses it, so the P codes come
        // first, with P7 at the top.
        page = browser.ClickLink(page, "Code", "ProductsGrid");
        page = browser.ClickLink(page, "Code", "ProductsGrid");
        Assert.Equal(prefix + "P7", DataRows(page, "ProductsGrid")[0][1]);
        // Page 2 holds only the 11th code in descending order, which is A.
        page = browser.ClickLink(page, "2", "ProductsGrid");
        Assert.Equal(prefix + "A", Assert.Single(DataRows(page, "ProductsGrid"))[1]);

        // Posts the Edit button of A, the only row on this page.
        page = browser.Post(page, page.Doc.QuerySelector("#ProductsGrid input[value='Edit']")!.GetAttribute("name"));
        Assert.Contains("NewEditProduct.aspx?ID=", page.Url.PathAndQuery);
        Assert.Equal(prefix + "A", page.Value("tb_Code"));

        page = browser.Post(browser.Get("Products.aspx"), "AddNew");
        Assert.EndsWith("NewEditProduct.aspx?ID=-1", page.Url.PathAndQuery);
    }

    [Fact]
    public void ProductIsAddedWithMaterialsLabourAndPictureThenEdited()
    {
        var browser = Admin();
        browser.Post(browser.Get("AddEditWarehouse.aspx"), "btn_AddWarehouse", new() { ["tb_Location"] = Unique("W") });
        // The ampersand in the name is carried through the dropdown match and the BOM row checked
        // at 126.
        var wood = Unique("Wood & ");
        var glue = Unique("Glue");
        AddMaterial(browser, wood, "2.50");
        AddMaterial(browser, glue, "4");
        var code = Unique("N");

        var page = browser.Get("NewEditProduct.aspx?ID=-1");
        // Captures the variable page, so each call reads the options of the latest page.
        string Material(string text) => page.Options("dd_Materials").First(o => o.Text == text).Value;
        page = browser.Post(page, eventTarget: "txtTimeEstimate", fields: new() { ["txtTimeEstimate"] = "3" });
        page = browser.Post(page, eventTarget: "txtLabourCharge", fields: new() { ["txtLabourCharge"] = "12.50" });
        // 3 hours at 12.50 gives 37.50.
        Assert.Equal("$37.50", page.Text("LblLabourCostValue"));
        page = browser.Post(page, "txtAddMaterial", new() { ["dd_Materials"] = Material(wood), ["txtQuantity"] = "4" });
        page = browser.Post(page, "txtAddMaterial", new() { ["dd_Materials"] = Material(glue), ["txtQuantity"] = "1" });
        // The grid's last row holds the total: 4 × 2.50 + 1 × 4 = 14.00.
        Assert.Equal("$14.00", page.Rows("MaterialsGrid").Last()[7]);
        // Labour plus materials: 37.50 + 14.00 = 51.50.
        Assert.Equal("51.50", page.Value("txtEstimatedCost"));

        page = browser.ClickLink(page, "Edit", "MaterialsGrid");
        // Changes the quantity box in the parsed page, so the Update post sends 2.
        page.Doc.QuerySelector("#MaterialsGrid input[type=text]")!.SetAttribute("value", "2");
        page = browser.ClickLink(page, "Update", "MaterialsGrid");
        // Row 0 is the header; wood is now 2 × 2.50 = 5.00.
        Assert.Equal("5.00", page.Rows("MaterialsGrid")[1][7]);
        // Deletes data row 1, the glue, leaving only the wood.
        page = browser.Post(page, eventTarget: "MaterialsGrid", eventArgument: "Delete$1");
        Assert.Equal("$5.00", page.Rows("MaterialsGrid").Last()[7]);
        // 37.50 labour + 5.00 wood = 42.50.
        Assert.Equal("42.50", page.Value("txtEstimatedCost"));

        page = browser.Post(page, "AddNew", new()
        {
            ["tb_Code"] = code, ["tb_Description"] = "Chair", ["txtWholesalePrice"] = "120", ["DDStatus"] = "InUse",
        }, upload: ("ImgUpload", "chair.png", Png));
        Assert.Equal("Product Details Saved", page.Alert);
        var id = app.Scalar("SELECT ID FROM Tbl_Products WHERE Code = @c", ("@c", code))!;
        object? Scalar(string sql) => app.Scalar(sql, ("@i", id));
        Assert.Equal(42.5, Convert.ToDouble(Scalar("SELECT EstimatedCostPrice FROM Tbl_Products WHERE ID = @i")));
        Assert.Equal(Png, (byte[])Scalar("SELECT Picture FROM Tbl_Products WHERE ID = @i")!);
        Assert.NotNull(Scalar("SELECT Thumbnail FROM Tbl_Products WHERE ID = @i"));
        // One inventory row is expected per warehouse; the warehouse added at 89 makes sure there
        // is at least one.
        Assert.Equal(app.Scalar("SELECT COUNT(*) FROM Tbl_Warehouse"), Scalar("SELECT COUNT(*) FROM Tbl_Inventory WHERE ItemNo = @i"));
        Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM Tbl_ProductPriceHistory WHERE ItemNo = @i"));
        Assert.Equal(wood, Scalar("SELECT Description FROM Tbl_Products_BOM WHERE ProductID = @i AND Quantity = 2"));

        // A second Save on the same page updates the product it has just added.
        page = browser.Post(page, "AddNew", new() { ["txtWholesalePrice"] = "125" });
        Assert.Equal("Product Details Saved", page.Alert);
        Assert.Equal(1L, app.Scalar("SELECT COUNT(*) FROM Tbl_Products WHERE Code = @c", ("@c", code)));
        // No file is sent on this Save, and the stored picture is expected to stay.
        Assert.Equal(Png, (byte[])Scalar("SELECT Picture FROM Tbl_Products WHERE ID = @i")!);

        page = browser.Get("NewEditProduct.aspx?ID=" + id);
        Assert.Equal("Chair", page.Value("tb_Description"));
        Assert.Equal("125.00", page.Value("txtWholesalePrice"));
        Assert.Equal("/Screens/Image.aspx?PictureType=full&Code=" + code, page.Doc.GetElementById("ProductImage")!.GetAttribute("src"));
        Assert.Equal(wood, page.Rows("MaterialsGrid")[1][3]);
        // Counts include the header row, as the [1] index at 109 does; a fourth row is expected
        // after the next price change.
        Assert.Equal(3, page.Rows("PriceHistoryGrid").Count);
        page = browser.Post(page, "AddNew", new() { ["txtWholesalePrice"] = "130", ["DDStatus"] = "Discontinued" });
        Assert.Equal("Product Details Saved", page.Alert);
        Assert.Equal("Discontinued", Scalar("SELECT Status FROM Tbl_Products WHERE ID = @i"));
        Assert.Equal(130.0, Convert.ToDouble(Scalar("SELECT WholeSalePrice FROM Tbl_Products WHERE ID = @i")));
        Assert.Equal(4, page.Rows("PriceHistoryGrid").Count);
    }

    [Fact]
    public void EstimatedCostKeepsLabourWhenNoMaterialIsLeft()
    {
        var browser = Admin();
        var glue = Unique("Glue");
        AddMaterial(browser, glue, "10");
        var page = browser.Get("NewEditProduct.aspx?ID=-1");
        page = browser.Post(page, eventTarget: "txtTimeEstimate", fields: new() { ["txtTimeEstimate"] = "3" });
        page = browser.Post(page, eventTarget: "txtLabourCharge", fields: new() { ["txtLabourCharge"] = "12.50" });
        page = browser.Post(page, "txtAddMaterial", new() { ["dd_Materials"] = page.Options("dd_Materials").First(o => o.Text == glue).Value, ["txtQuantity"] = "2" });
        // Removes the only material, so the estimate must fall back to labour alone.
        page = browser.Post(page, eventTarget: "MaterialsGrid", eventArgument: "Delete$0");
        Assert.Equal("37.50", page.Value("txtEstimatedCost"));
        // 4 × 12.50 = 50.00, recomputed with no material rows.
        page = browser.Post(page, eventTarget: "txtTimeEstimate", fields: new() { ["txtTimeEstimate"] = "4" });
        Assert.Equal("50.00", page.Value("txtEstimatedCost"));

        var code = Unique("L");
        Assert.Equal("Product Details Saved", browser.Post(page, "AddNew", new() { ["tb_Code"] = code, ["DDStatus"] = "InUse" }).Alert);
        var id = app.Scalar("SELECT ID FROM Tbl_Products WHERE Code = @c", ("@c", code));
        // Reloading the saved product shows the estimate was stored, not only shown.
        Assert.Equal("50.00", browser.Get("NewEditProduct.aspx?ID=" + id).Value("txtEstimatedCost"));
    }

    [Fact]
    public void ProductCodeAlreadyInUseIsRefused()
    {
        var browser = Admin();
        var code = Unique("D");
        Assert.Equal("Product Details Saved", SaveNewProduct(browser, code).Alert);
        // The second Save with the same code is refused, and the count below shows nothing was
        // written.
        Assert.Equal("Product Code already in use.", SaveNewProduct(browser, code).Alert);
        Assert.Equal(1L, app.Scalar("SELECT COUNT(*) FROM Tbl_Products WHERE Code = @c", ("@c", code)));
    }

    [Fact]
    public void MaterialsAreAddedListedAndPaged()
    {
        var browser = Admin();
        // 11 materials are one more than a grid page of 10, so the last one is not on the first
        // page.
        var names = Enumerable.Range(0, 11).Select(_ => Unique("M")).ToList();
        Page page = null!;
        // Records the log length so the check at 187 catches only errors logged while adding.
        var logged = ErrorLog().Length;
        foreach (var name in names) page = AddMaterial(browser, name, "1.25");
        Assert.EndsWith("/Materials.aspx", page.Url.AbsolutePath);
        Assert.Equal(logged, ErrorLog().Length);
        Assert.Equal(1.25, Convert.ToDouble(app.Scalar("SELECT Cost FROM Tbl_CostLists WHERE Description = @d", ("@d", names[0]))));

        var id = Convert.ToInt64(app.Scalar("SELECT CostID FROM Tbl_CostLists WHERE Description = @d", ("@d", names[^1])));
        // Assumes 10 rows per page in CostID order, e.g. CostID 23 gives (22 / 10) + 1 = page 3.
        page = browser.Post(page, eventTarget: "MaterialsGrid", eventArgument: "Page$" + ((id - 1) / 10 + 1));
        Assert.Contains(page.Rows("MaterialsGrid"), r => r.Count > 3 && r[1] == names[^1] && r[2] == "kg" && r[3] == "1.25");
    }

    [Fact]
    public void MaterialWithoutCostIsRefused()
    {
        var browser = Admin();
        var name = Unique("NoCost");
        // An empty cost gives an alert and no row.
        Assert.Equal("Enter Cost", AddMaterial(browser, name, "").Alert);
        Assert.Equal(0L, app.Scalar("SELECT COUNT(*) FROM Tbl_CostLists WHERE Description = @d", ("@d", name)));
    }

    [Fact]
    public void ImagePagesReturnTheUploadedPicture()
    {
        var browser = Admin();
        var code = Unique("I");
        SaveNewProduct(browser, code, upload: ("ImgUpload", "p.png", Png));

        // The full picture is returned exactly as uploaded.
        Assert.Equal(Png, browser.Get("Image.aspx?PictureType=full&Code=" + code).Body);
        Assert.Equal((byte[])app.Scalar("SELECT Thumbnail FROM Tbl_Products WHERE Code = @c", ("@c", code))!,
            browser.Get("Image.aspx?PictureType=Thumbnail&Code=" + code).Body);
        // FF D8 is the JPEG start-of-image marker, so this page serves a JPEG.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, browser.Get("Thumbnail.aspx?Code=" + code).Body[..2]);
        var bare = Unique("I");
        SaveNewProduct(browser, bare);
        var logged = ErrorLog().Length;
        // An unknown code, or a product with no picture, gives an empty body, and nothing is added
        // to the error log.
        Assert.Empty(browser.Get("Image.aspx?PictureType=full&Code=" + Unique("none")).Body);
        Assert.Empty(browser.Get("Thumbnail.aspx?Code=" + Unique("none")).Body);
        Assert.Empty(browser.Get("Thumbnail.aspx?Code=" + bare).Body);
        Assert.Equal(logged, ErrorLog().Length);
    }
}
