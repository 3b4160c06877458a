using Xunit;

namespace PelneTo.Tests;

/// <summary>Data that several jobs start from, made through the pages as a user would.</summary>
static class Steps
{
    static int seq;
    public static string Unique(string prefix) => prefix + (DateTime.Now.Ticks / 10000 % 10000000) + Interlocked.Increment(ref seq);

    public static Browser Admin(this AppFixture app)
    {
        var b = app.NewBrowser();
        b.LogIn();
        return b;
    }

    public static string ValueOf(Page page, string list, string text) => page.Options(list).Single(o => o.Text == text).Value;

    /// <summary>A new warehouse (AddEditWarehouse); returns its ID.</summary>
    public static string Warehouse(Browser b)
    {
        var name = Unique("Store");
        b.Post(b.Get("AddEditWarehouse.aspx"), "btn_AddWarehouse", new() { ["tb_Location"] = name });
        return ValueOf(b.Get("NewSale.aspx"), "dd_Warehouse", name);
    }

    /// <summary>A new customer (NewEditContact) on the given price list; returns (ID, user name).</summary>
    public static (string Id, string User) Customer(Browser b, string priceList)
    {
        var user = Unique("buyer");
        var page = b.Get("NewEditContact.aspx?ID=-1");
        Assert.Contains(priceList, page.Options("dd_PriceList").Select(o => o.Value));
        b.Post(page, "AddNew", new()
        {
            ["tb_ContactFirstName"] = user, ["tb_ContactLastName"] = "Sales", ["txtuserName"] = user, ["txtPassword"] = "pw", ["dd_PriceList"] = priceList,
        });
        return (ValueOf(b.Get("NewSale.aspx"), "dd_Customer", user + " Sales"), user);
    }

    /// <summary>A new in-use product (NewEditProduct) with wholesale and retail prices; returns its code.</summary>
    public static string Product(Browser b, string wholesale, string retail, string? description = null)
    {
        var code = Unique("SP");
        b.Post(b.Get("NewEditProduct.aspx?ID=-1"), "AddNew", new()
        {
            ["tb_Code"] = code, ["tb_Description"] = description ?? "Sale item " + code, ["txtWholesalePrice"] = wholesale, ["txtRetailPrice"] = retail, ["DDStatus"] = "InUse",
        });
        return code;
    }

    /// <summary>Puts stock of a product into a warehouse (AddEditAdjustment).</summary>
    public static void Stock(Browser b, string warehouse, string code, int quantity, string reason = "stock")
    {
        var page = b.Post(b.Get("AddEditAdjustment.aspx"), fields: new() { ["dd_Warehouse"] = warehouse }, eventTarget: "dd_Warehouse");
        page = b.Post(page, "btn_Lookup", new() { ["tb_ItemNo"] = code });
        page = b.Post(page, "btn_AdjustItem", new() { ["tb_ItemQuantity"] = quantity.ToString(), ["tb_headerComments"] = reason });
        Assert.Equal("Adjustment Completed", b.Post(page, "btnCompleteAdjustments").Alert);
    }

    /// <summary>NewSale and NewLoan: Look Up a code, then Add it with a quantity from a warehouse.</summary>
    public static Page AddLine(Browser b, Page page, string warehouse, string code, int quantity)
    {
        page = b.Post(page, "btnLookUp", new() { ["txtCode"] = code });
        return b.Post(page, "btn_AddItem", new() { ["dd_Warehouse"] = warehouse, ["tb_ItemQuantity"] = quantity.ToString() });
    }

    public static long Inventory(this AppFixture app, string column, string code, string warehouse) =>
        (long)app.Scalar($"SELECT {column} FROM Tbl_Inventory WHERE Code = @c AND WarehouseID = @w", ("@c", code), ("@w", warehouse))!;
}
