/*
 * Lets a signed-in user record stock received into a warehouse one line at a time, under a
 * receiving header that is either loaded from the ID query-string value or created when the first
 * line is added. State lives in ViewState between postbacks: the grid's DataTable, the header ID
 * and the selected product. Page_Load restores them before any event handler runs. Choosing a
 * production order fills the product list, and choosing a product loads its description and price.
 * Add Item then updates ProductInventory through Entity Framework, inserts the header and detail
 * rows with plain ADO.NET, and appends the line to the grid.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elmah;

namespace PelneTo.Screens
{
    public class AddEditReceiving : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the Tbl_ReceivingHeader ID the lines belong to; -1 makes Add Item create a header
        /// before inserting its first detail row.
        /// </summary>
        int passedID = -1; //this must change when entering new and editing existing

        /// <summary>
        /// Rows shown in DetailsGrid. Its columns are added by name only, so every column is
        /// string-typed. The same instance is stored in ViewState, so rows added later in a request
        /// are still saved with the page.
        /// </summary>
        DataTable dt;

        protected HtmlForm form1;
        protected Label Label7;
        protected DropDownList DDProductionOrderNumber;
        protected SqlDataSource sds_productionordernumber;
        protected Label Label1;
        protected DropDownList dd_Warehouse;
        protected SqlDataSource sds_Warehouse;
        protected Label Label5;
        protected DropDownList DDProducts;
        protected Label Label6;
        protected TextBox tb_Description;
        protected Label Label3;
        protected TextBox tb_Cost;
        protected Label Label2;
        protected TextBox tb_ItemQuantity;
        protected Label Label4;
        protected TextBox tb_headerComments;
        protected Button btn_AddItem;
        protected Panel Panel2;
        protected GridView DetailsGrid;
        protected Button toReceiving;

        /// <summary>
        /// Serializable so the struct can be kept in ViewState across postbacks.
        /// </summary>
        [Serializable]
        private struct product
        {
            public int Product_ID;
            public string Product_Code;
            public string Product_Description;
            public decimal Product_Price;
        }

        /// <summary>
        /// Filled when a product is chosen and read by UpdateDB, GenerateDetails and
        /// AddToDataTable. ViewState holds a copy of this struct, so any change must be stored
        /// again to survive the next postback.
        /// </summary>
        product myProduct = new product();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect with endResponse true ends the request, so no code below runs without a
            // user; GenerateHeader reads this session value as EmployeeID.
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx",true);
            }

            if (!Page.IsPostBack)
            {
                dd_Warehouse.SelectedIndex = 0;
                passedID = -1;
                // First request only: build an empty table with the grid's columns.
                dt = new DataTable();
                MakeDataTable();

                if (Request.QueryString.Keys.Count > 0)
                {
                    // A query string without ID converts to 0 and loads nothing; non-numeric ID
                    // text throws here and is not caught.
                    passedID = Convert.ToInt32(Request.QueryString["ID"]);

                    if (passedID > 0)
                    {
                        FillDetailsFromHeader(passedID);
                    }
                }
            }
            else
            {
                // Restore the working state on postback. Page_Load runs before click and selection
                // handlers, which all rely on these fields.
                dt = (DataTable)ViewState["DataTable"];
                if (ViewState["PassedID"] != null)
                {
                    passedID = (int)ViewState["PassedID"];
                }
                if (ViewState["Product"] != null)
                {
                    myProduct = (product)ViewState["Product"];
                }
            }

            // Stored on every request. dt is a reference, so rows added to it later in the request
            // are kept. passedID and myProduct are copied values, so handlers that change them
            // write them back themselves.
            ViewState["DataTable"] = dt;
            ViewState["PassedID"] = passedID;
            ViewState["Product"] = myProduct;
        }

        protected void FillDetailsFromHeader(int ID)
        {
            SqlConnection myConn = new SqlConnection();
            myConn.ConnectionString =  ConfigurationManager.AppSettings["myConnectionString"].ToString();
            
            try
            {
                // Column order matches MakeDataTable because the rows below are added by position.
                SqlCommand myComm = new SqlCommand("SELECT ProductionOrderNumber,Code, ItemDesc, Quantity, UnitCost, TotalCost,Comments FROM Tbl_ReceivingDetail WHERE HeaderID=@ID");
                myComm.Parameters.AddWithValue("@ID", ID);
                myComm.Connection = myConn;
                myConn.Open();
                SqlDataReader myReader = myComm.ExecuteReader();
                while (myReader.Read())
                {
                    // Values are added positionally and converted to the table's string columns.
                    dt.Rows.Add(myReader.GetValue(0), myReader.GetValue(1), myReader.GetValue(2), myReader.GetValue(3),
                       myReader.GetValue(4), myReader.GetValue(5),myReader.GetValue(6));
                }
                BindGrid();
            }
            catch (SqlException ex)
            {
                Trace.Write("Error", "**SQLException  in  FillDetailsFromHeader()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                // Every alert on this page uses the same type and key "myalert", and ASP.NET emits
                // only the first script registered under a pair. For example, if UpdateDB alerts
                // and Add Item then registers its own alert, only UpdateDB's message appears.
                ClientScript.RegisterStartupScript(this.GetType(),"myalert","alert('Error: Unable to Load Order.');",true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  FillDetailsFromHeader()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to Load Order.');", true);
            }
            finally
            {
                // Runs after success or failure, so the connection is closed either way.
                if (myConn.State != ConnectionState.Closed)
                    myConn.Close();
            }
        }

        private void AddToDataTable()
        {
            // Same formula as GenerateDetails, so the grid and the stored row agree. For example,
            // quantity "3" at price 2.50 gives 7.50.
            decimal totalcost = Convert.ToDecimal(tb_ItemQuantity.Text.ToString()) * myProduct.Product_Price;
            // Argument order must follow the column order set in MakeDataTable.
            dt.Rows.Add(DDProductionOrderNumber.SelectedValue,myProduct.Product_Code, myProduct.Product_Description, tb_ItemQuantity.Text, myProduct.Product_Price, totalcost.ToString(),tb_headerComments.Text);
        }

        private void MakeDataTable()
        {
            // Names and order must match the SELECT in FillDetailsFromHeader and the values in
            // AddToDataTable.
            dt.Columns.Add("ProductionOrderNumber");
            dt.Columns.Add("Code");
            dt.Columns.Add("ItemDesc");
            dt.Columns.Add("Quantity");
            dt.Columns.Add("UnitCost");
            dt.Columns.Add("TotalCost");
            dt.Columns.Add("Comments");
        }

        private void BindGrid()
        {
            DetailsGrid.DataSource = dt;
            DetailsGrid.DataBind();
        }

        protected void toReceiving_Click(object sender, EventArgs e)
        {
            Response.Redirect("ProductReceiving.aspx");
        }

        protected void btn_AddItem_Click(object sender, EventArgs e)
        {
            // Only emptiness is checked here; non-numeric or negative quantities are rejected in
            // UpdateDB.
            if (tb_ItemQuantity.Text == string.Empty)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: No Quantity added');", true);
                return;
            }

            // Unbinds the grid. Each later path that rebinds it uses dt again.
            DetailsGrid.DataSource = "";
            DetailsGrid.DataBind();

            // Steps run in order: inventory, then header if none exists, then the detail row, then
            // the grid row. Each step runs only after the one before succeeded.
            bool updateResult = UpdateDB();

            if (updateResult)
            {
                if (passedID < 0)
                {
                    // GenerateHeader returns the new identity or -1. The value is written to
                    // ViewState directly because passedID is an int copy.
                    int newHeaderID = GenerateHeader();
                    passedID = newHeaderID;
                    ViewState["PassedID"] = passedID;
                    if (newHeaderID < 0)
                    {
                        return;
                    }
                    // GenerateDetails has already shown its alert; the grid is rebound without the
                    // new line and the inputs stay filled.
                    if (GenerateDetails(newHeaderID) < 0)
                    {
                        BindGrid();
                        return;
                    }
                }
                else
                {
                    if (GenerateDetails(passedID) < 0)
                    {
                        BindGrid();
                        return;
                    }
                }

                // The grid row is added only after the detail row has been inserted.
                AddToDataTable();

                // "0" is the "Select Product" placeholder added when an order is chosen. myProduct
                // is not cleared, so it still holds the last product.
                DDProducts.SelectedValue = "0";
                tb_ItemQuantity.Text = string.Empty;
                tb_Description.Text = string.Empty;
                tb_Cost.Text = string.Empty;
                tb_headerComments.Text = "";
                DDProductionOrderNumber.SelectedValue = "0";
            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Cant update DB');", true);
            }
            BindGrid();
        }

        /// <summary>
        /// Returns true only after the inventory change has been saved and committed; each false
        /// path has already registered an alert or leaves it to the caller.
        /// </summary>
        private bool UpdateDB()
        {
            int qty = 0;
            int warehouse_id = 0;
            bool Valid = false;
            try
            {
                // All three values must parse as whole numbers; text such as "2.5" or "" ends in
                // the alert below and false.
                qty = int.Parse(tb_ItemQuantity.Text);
                warehouse_id = int.Parse(dd_Warehouse.SelectedItem.Value);
                int ordno = int.Parse(DDProductionOrderNumber.SelectedItem.Value);
            }
            catch (System.FormatException ex)
            {
                Trace.Write("Error", "**FormatException  in  UpdateDB()**", ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Valid values');", true);
                return false;
            }
            // A negative quantity would take stock out of received and put it back in transit.
            if (qty < 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Valid values');", true);
                return false;
            }

            using (Entities1 entities = new Entities1())
            {
                using (var transaction = entities.Database.BeginTransaction())
                {
                    try
                    {
                        // Inventory is kept per product and warehouse pair.
                        var productInventory = entities.ProductInventories.FirstOrDefault(item => item.ItemNo == myProduct.Product_ID && item.WarehouseID == warehouse_id);
                        if (productInventory != null)
                        {
                            // Stock can only move from in-transit to received. For example,
                            // QtyInTransit 10 and qty 4 gives QtyReceive +4 and QtyInTransit 6.
                            // With qty 12, nothing changes, Valid stays false and the caller shows
                            // "Cant update DB".
                            if (productInventory.QtyInTransit - qty >= 0)
                            {
                                productInventory.QtyReceive = productInventory.QtyReceive + qty;
                                productInventory.QtyInTransit = productInventory.QtyInTransit - qty;
                                Valid = true;
                            }
                        }
                        else
                        {
                            // A product with no row for this warehouse starts with the received
                            // quantity; nothing is in transit and every other counter is zero.
                            ProductInventory newProductInventory = new ProductInventory();
                            newProductInventory.WarehouseID = warehouse_id;
                            newProductInventory.ItemNo = myProduct.Product_ID;
                            newProductInventory.Code = myProduct.Product_Code;
                            newProductInventory.Description = myProduct.Product_Description;
                            newProductInventory.QtyReceive = qty;
                            newProductInventory.QtyTransferIn = 0;
                            newProductInventory.QtyTransferOut = 0;
                            newProductInventory.QtySale = 0;
                            newProductInventory.QtyAdjust = 0;
                            newProductInventory.QtyInTransit = 0;

                            entities.ProductInventories.Add(newProductInventory);
                            Valid = true;
                        }

                        // Valid is false only when an existing row has too little in transit.
                        // Returning without Commit lets the using block dispose the uncommitted
                        // transaction.
                        if (Valid)
                        {
                            // SaveChanges writes inside the open transaction; nothing is durable
                            // until Commit.
                            int n = entities.SaveChanges();
                            if (n >= 0)
                            {
                                transaction.Commit();
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return Valid;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the lookup or save undoes the transaction, logs through
                        // Trace and ELMAH, and reports false.
                        transaction.Rollback();
                        Trace.Write("Error", "**Exception  in  UpdateDB()**", ex);
                        ErrorSignal.FromCurrentContext().Raise(ex);
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to update DB');", true);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a header for today's date, the selected warehouse and the current user. It
        /// returns the new identity, or -1 after logging and alerting.
        /// </summary>
        protected int GenerateHeader()
        {
            SqlConnection myConn = new SqlConnection();
            myConn.ConnectionString = ConfigurationManager.AppSettings["myConnectionString"].ToString();

            try
            {
                // SCOPE_IDENTITY in the same batch returns the identity created by this INSERT.
                SqlCommand myComm = new SqlCommand("INSERT INTO Tbl_ReceivingHeader (ReceiveDate, WarehouseID, EmployeeID) VALUES(@ReceiveDate, @WarehouseID, @EmployeeID); SELECT SCOPE_IDENTITY()");
                // Only the date is sent, formatted as text; the time of day is not stored.
                myComm.Parameters.AddWithValue("@ReceiveDate", DateTime.Now.ToString("yyyy/MM/dd"));
                myComm.Parameters.AddWithValue("@WarehouseID", dd_Warehouse.SelectedValue.ToString());
                myComm.Parameters.AddWithValue("@EmployeeID", Session["CurrentUserID"].ToString());
                myComm.Connection = myConn;
                myConn.Open();
                // SCOPE_IDENTITY comes back as a decimal, so it is converted to int here.
                int result = Convert.ToInt32(myComm.ExecuteScalar());
                return result;
            }
            catch (SqlException ex)
            {
                Trace.Write("Error", "**SQLException  in  GenerateHeader()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to verify.');", true);
                return -1;
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  GenerateHeader()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to verify.');", true);
                return -1;
            }
            finally
            {
                if (myConn.State != ConnectionState.Closed)
                    myConn.Close();
            }
        }

        /// <summary>
        /// Inserts one detail line under header id from the current inputs and returns the new
        /// row's identity, or -1 on error. On -1 the caller adds no grid row and keeps the inputs.
        /// </summary>
        protected int GenerateDetails(int id)
        {
            SqlConnection myConn = new SqlConnection();
            myConn.ConnectionString = ConfigurationManager.AppSettings["myConnectionString"].ToString();

            try
            {
                // Same pattern as GenerateHeader: the insert and SCOPE_IDENTITY run in one batch
                // so the new detail ID comes back from ExecuteScalar.
                SqlCommand myComm = new SqlCommand("INSERT INTO Tbl_ReceivingDetail (HeaderID,ProductionOrderNumber,ItemNo,ItemDesc, Quantity, UnitCost, TotalCost,Code,Comments) VALUES(@HeaderID,@orderno,@ItemNo, @ItemDesc, @Quantity, @UnitCost, @TotalCost,@Code,@Comments);SELECT SCOPE_IDENTITY()");
                myComm.Connection = myConn;
                myConn.Open();
                myComm.Parameters.AddWithValue("@HeaderID", id);
                // Production order number is sent as the dropdown's string value.
                myComm.Parameters.AddWithValue("@orderno", DDProductionOrderNumber.SelectedItem.Value);
                myComm.Parameters.AddWithValue("@Code", myProduct.Product_Code.ToString());
                myComm.Parameters.AddWithValue("@ItemNo", myProduct.Product_ID.ToString());
                myComm.Parameters.AddWithValue("@ItemDesc", myProduct.Product_Description.ToString());
                myComm.Parameters.AddWithValue("@Quantity", tb_ItemQuantity.Text);
                myComm.Parameters.AddWithValue("@UnitCost", myProduct.Product_Price.ToString());
                // Same formula as AddToDataTable: quantity times wholesale price.
                decimal totalcost = Convert.ToDecimal(tb_ItemQuantity.Text.ToString()) * myProduct.Product_Price;
                myComm.Parameters.AddWithValue("@TotalCost", totalcost.ToString());
                myComm.Parameters.AddWithValue("@Comments", tb_headerComments.Text);
                // The caller only checks this value for -1 and does not keep it otherwise.
                int result = Convert.ToInt32(myComm.ExecuteScalar());
                return result;
            }
            catch (SqlException ex)
            {
                Trace.Write("Error", "**SQLException  in  GenerateDetails()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to verify.');", true);
                return -1;
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  GenerateDetails()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to verify.');", true);
                return -1;
            }
            finally
            {
                if (myConn.State != ConnectionState.Closed)
                    myConn.Close();
            }
        }

        /// <summary>
        /// Reloads DDProducts with the items of the chosen production order: ItemNo as value and
        /// Code as text.
        /// </summary>
        protected void DDProductionOrderNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "0" is the placeholder entry; selecting it leaves the product list unchanged.
            if (DDProductionOrderNumber.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Production Order Number');", true);
                return;
            }
            // Parsed outside the try, so a non-numeric value here is not caught by this handler.
            int orderno = int.Parse(DDProductionOrderNumber.SelectedValue);
            DataTable dt1 = new DataTable();
            string strConnString = ConfigurationManager.AppSettings["myConnectionString"].ToString();
            try
            {
                using (SqlConnection con1 = new SqlConnection(strConnString))
                {
                    // Items are cleared first. If the fill then throws, the list stays empty and
                    // has no placeholder.
                    DDProducts.Items.Clear();
                    SqlDataAdapter sda = new SqlDataAdapter("select ItemNo,Code from Tbl_ProductionOrderDetail where HeaderID=@HeaderID", con1);
                    sda.SelectCommand.Parameters.AddWithValue("@HeaderID", orderno);
                    sda.Fill(dt1);
                    DDProducts.DataSource = dt1;
                    DDProducts.DataTextField = "Code";
                    DDProducts.DataValueField = "ItemNo";
                    DDProducts.DataBind();
                }
                // Inserted after DataBind, because binding replaces the list's items; this is the
                // "0" entry that Add Item resets to.
                DDProducts.Items.Insert(0, new ListItem("Select Product", "0"));
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  DDProductionOrderNumber_SelectedIndexChanged()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to verify.');", true);   
            }
        }

        /// <summary>
        /// Loads the chosen product's ID, description and wholesale price into myProduct and the
        /// read-only fields, then enables quantity entry and Add Item.
        /// </summary>
        protected void DDProducts_SelectedIndexChanged(object sender, EventArgs e)
        {
            SqlConnection myConn = new SqlConnection();
            myConn.ConnectionString =  ConfigurationManager.AppSettings["myConnectionString"].ToString();
            
            try
            {
                if (DDProducts.SelectedValue != "0")
                {
                    SqlCommand myComm = new SqlCommand("SELECT ID,Code, Description, WholeSalePrice FROM Tbl_Products WHERE ID = @ID;");
                    myComm.Parameters.AddWithValue("@ID", DDProducts.SelectedValue);
                    myComm.Connection = myConn;
                    myConn.Open();
                    SqlDataReader myReader = myComm.ExecuteReader();
                    if (myReader.HasRows)
                    {
                        while (myReader.Read())
                        {
                            // Product_Code is taken from the dropdown text, which is the Code from
                            // the production order detail, not from Tbl_Products.
                            myProduct.Product_ID = int.Parse(myReader["ID"].ToString());
                            myProduct.Product_Code = DDProducts.SelectedItem.Text;
                            myProduct.Product_Description = myReader["Description"].ToString();
                            myProduct.Product_Price = decimal.Parse(myReader["WholeSalePrice"].ToString());

                            tb_Description.Text = myProduct.Product_Description.ToString();
                            tb_Cost.Text = myProduct.Product_Price.ToString();
                        }
                        // myProduct was changed after Page_Load stored its copy, so it must be
                        // stored again or the next postback would restore the old product.
                        ViewState["Product"] = myProduct;
                        // Quantity entry and Add Item are turned on only after a product has been
                        // found.
                        tb_ItemQuantity.Enabled = true;
                        btn_AddItem.Enabled = true;
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Product not found.');", true);
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter a valid Product Code');", true);
                }
            }
            catch (SqlException ex)
            {
                Trace.Write("Error", "**SQLException  in  DDProducts_SelectedIndexChanged()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to verify.');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  DDProducts_SelectedIndexChanged()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to verify.');", true);           
            }
            finally
            {
                if (myConn.State != ConnectionState.Closed)
                    myConn.Close();
            }
        }

        /// <summary>
        /// Sorting requests leave dt and the grid's row order unchanged.
        /// </summary>
        protected void DetailsGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
        }

    }
}
