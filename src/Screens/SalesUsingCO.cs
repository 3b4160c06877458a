/*
 * Turns an existing customer order into a sale. Picking a customer stores that customer's price
 * list name in a hidden field. Add Item then loads the order's lines into a DataTable, prices each
 * line from the product's matching price column, and shows them in DetailsGrid. The table is kept
 * in Session between postbacks. Complete Sale reads the lines back from the grid cells, writes a
 * sale header and details, moves stock counts in ProductInventory and marks each order line Sold,
 * all in one database transaction that is committed only after every line has passed its checks.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.Web.Configuration;

namespace PelneTo.Screens
{
    public class SalesUsingCO : System.Web.UI.Page
    {
        /// <summary>
        /// Order lines shown in DetailsGrid; a new page instance is built on each request, so
        /// Page_Load restores this reference from Session["SaleFromCOTable"].
        /// </summary>
        System.Data.DataTable table;

        protected HtmlForm form2;
        protected Button toLanding;
        protected Label Label11;
        protected DropDownList dd_Customer;
        protected SqlDataSource sds_Customer;
        protected Label Label8;
        protected TextBox txtCONumber;
        protected Button btn_AddItem;
        protected Label Label1;
        protected DropDownList DDPaymentType;
        protected SqlDataSource PaymentTypeDataSource;
        protected Label Label2;
        protected DropDownList DDPaymentStatus;
        protected SqlDataSource PaymentStatusDataSource;
        protected Label Label4;
        protected TextBox txtChequeNumber;
        protected Label Label5;
        protected TextBox txtChequeReceivedDate;
        protected Label Label6;
        protected TextBox TxtSaleDate;
        protected Label Label3;
        protected DropDownList dd_Warehouse;
        protected SqlDataSource SQL_Warehouse;
        protected Label Label7;
        protected TextBox txtNotes;
        protected SqlDataSource SQL_SaleDetail;
        protected Panel Panel2;
        protected GridView DetailsGrid;
        /// <summary>
        /// Set to "1" after a sale commits and back to "0" when items are loaded again or the
        /// customer changes; btnCompleteSale_Click refuses to run while it is "1".
        /// </summary>
        protected HiddenField HiddenSaleCompleted;
        /// <summary>
        /// Price list name taken from the selected customer; btn_AddItem_Click uses it to choose
        /// which product price to charge.
        /// </summary>
        protected HiddenField HiddenPriceList;
        /// <summary>
        /// Customer ID copied from dd_Customer when it changes, so Add Item can check that the
        /// order belongs to this customer.
        /// </summary>
        protected HiddenField HiddenCustomerId;
        protected HiddenField HiddenWarehouseID;
        protected Button btnCompleteSale;
        protected Button btnToSalesOrders;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in user ID the request is redirected to Login.aspx and ended, so no
            // handler below runs.
            if (Session["CurrentUserID"] == null)      
            {
                Response.Redirect("Login.aspx", true); 
            }

            // A first visit starts an empty table; each postback takes the table back from
            // Session, and either way the reference is stored again so the handlers and BindData
            // work on the same object.
            if(!Page.IsPostBack)
            {
                HiddenSaleCompleted.Value = "0";
                MakeDataTable();
            }
            else
            {
                table = (System.Data.DataTable)Session["SaleFromCOTable"];
            }
            Session["SaleFromCOTable"] = table;
            
        }

        /// <summary>
        /// Columns added by name only are typed as strings. The cell indexes used later in BindData
        /// and btnCompleteSale_Click match these column positions, for example 0 for the order
        /// detail ID and 7 for the total.
        /// </summary>
        private void MakeDataTable()
        {
            table = new System.Data.DataTable();
            table.Columns.Add("CustomerOrderDetailID");
            table.Columns.Add("HeaderID");
            table.Columns.Add("ItemNo");
            table.Columns.Add("Code");
            table.Columns.Add("ItemDesc");
            table.Columns.Add("Quantity");
            table.Columns.Add("UnitCost");
            table.Columns.Add("TotalCost");
        }

        /// <summary>
        /// Loads the lines of one customer order into the table and rebinds the grid. It stops with
        /// an alert when the customer, order number or price list is missing, the number is not an
        /// integer, the order does not exist or belongs to another customer, or a line is already
        /// Sold.
        /// </summary>
        protected void btn_AddItem_Click(object sender, EventArgs e)
        {
            int customerordernumber=-1;
            int customerid = -1;
            // Rows are cleared first, so pressing Add Item again reloads the order instead of
            // appending to it.
            table.Rows.Clear();

            if (dd_Customer.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Select Customer');", true);
                return;
            }

            if (txtCONumber.Text == "")      
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Customer Order Number');", true);
                return;
            }

            // Loading items starts a new sale, so the completed flag is reset here.
            HiddenSaleCompleted.Value = "0";
            
            string pricelist = "";
            pricelist = HiddenPriceList.Value;

            // The price list is filled in by dd_Customer_SelectedIndexChanged; it is empty when
            // that handler found no customer record or no price list for the customer.
            if(pricelist == "")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Price List not available for this customer');", true);
                return;
            }
            
            if (!int.TryParse(txtCONumber.Text, out customerordernumber))
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Check Values Entered');", true);
                return;
            }

            if (table == null)
            {
                MakeDataTable();
            }
            
            try
            {
                // A non-numeric hidden customer ID throws here and ends in the catch below.
                customerid = int.Parse(HiddenCustomerId.Value);
                
                using (Entities1 mdl = new Entities1())
                {
                    // The typed order number is matched against the header ID; SingleOrDefault
                    // gives null when no such header exists.
                    var customerorderheader = mdl.CustomerOrderHeaders.SingleOrDefault(header=>header.CustomerOrderHeaderID == customerordernumber);
                    
                    if(customerorderheader != null)
                    {
                        if(customerorderheader.CustomerID != customerid)
                        {
                            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Customer Order Number and Customer does not match');", true);
                            return;
                        }
                            
                        
                        var customerorderdetail = mdl.CustomerOrderDetails.Where(detail=>detail.HeaderID == customerordernumber).ToList();
                        
                        if(customerorderdetail != null)
                        {
                            foreach(var orderdetail in customerorderdetail)
                            {
                                // One Sold line stops the whole load, so an order can only be sold
                                // as a whole.
                                if(orderdetail.ProductionOrderStatus == "Sold")
                                {
                                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Some or all ordered items have been sold already');", true);
                                    return;
                                }

                                int quantity = 0;
                                decimal price = (decimal)0.0;
                                decimal totalcost = (decimal)0.0;

                                // A null ordered quantity counts as 0, giving a line total of 0.
                                if (orderdetail.QuantityOrdered != null)
                                {
                                    quantity = (int)orderdetail.QuantityOrdered;
                                }


                                // Order lines link to products by ItemNo against the product ID; a
                                // missing product leaves price and total at 0, but the line is
                                // still added.
                                var Product = mdl.Products.SingleOrDefault(p => p.ID == orderdetail.ItemNo);
                                
                                if (Product != null)
                                {

                                    // At most one of these six names matches the price list text;
                                    // an unknown name or a null price leaves the unit price at 0.
                                    // Example: RetailPrice 12.50 with quantity 3 gives a total of
                                    // 37.50.
                                    if (pricelist == "WholesalePrice")
                                    {
                                        if (Product.WholeSalePrice != null)
                                        {
                                            price = (decimal)Product.WholeSalePrice;
                                        }
                                    }

                                    if (pricelist == "RetailPrice")
                                    {
                                        if (Product.RetailPrice != null)
                                        {
                                            price = (decimal)Product.RetailPrice;
                                        }
                                    }
                                    if (pricelist == "ConsignmentPrice")
                                    {
                                        if (Product.ConsignmentPrice != null)
                                        {
                                            price = (decimal)Product.ConsignmentPrice;
                                        }
                                    }
                                    if (pricelist == "PriceList1")
                                    {
                                        if (Product.PriceList1 != null)
                                        {
                                            price = (decimal)Product.PriceList1;
                                        }
                                    }
                                    if (pricelist == "PriceList2")
                                    {
                                        if (Product.PriceList2 != null)
                                        {
                                            price = (decimal)Product.PriceList2;
                                        }
                                    }
                                    if (pricelist == "PriceList3")
                                    {
                                        if (Product.PriceList3 != null)
                                        {
                                            price = (decimal)Product.PriceList3;
                                        }
                                    }


                                    totalcost = quantity * price;
                                }
                                
                                // Values go in by position in the column order from MakeDataTable
                                // and are stored as text.
                                table.Rows.Add(orderdetail.CustomerOrderDetailID,orderdetail.HeaderID, orderdetail.ItemNo, orderdetail.Code, orderdetail.Description, quantity, price, totalcost);
                            }

                            // The table must be in Session before BindData, because BindData reads
                            // it back from Session rather than from the field.
                            Session["SaleFromCOTable"] = table;
                            
                            BindData();
                        }

                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Customer Order Number does not exist');", true);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btn_AddItem_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to Add Items for Sale');", true);
            }  
        }


        

        /// <summary>
        /// Binds the session table to DetailsGrid and sums the rendered total cells into the
        /// footer. Example: row totals 37.50 and 10 give a footer of $47.50.
        /// </summary>
        private void BindData()
        {
            table = (DataTable)Session["SaleFromCOTable"];
          
           
            DetailsGrid.DataSource = table;
            DetailsGrid.DataBind();

            

            decimal SubTotal = (decimal)0.0;
            
            if (DetailsGrid.Rows.Count > 0)
            {
                // Cell 7 is the TotalCost position; the footer keeps "Total:" until a row with a
                // non-blank total replaces it.
                DetailsGrid.FooterRow.Cells[7].Text = "Total:";
                for (int i = 0; i < (DetailsGrid.Rows.Count); i++)
                {
                    // GridView renders an empty cell as &nbsp;, so that text is skipped along with
                    // empty strings; the footer is rewritten with the running sum after each
                    // counted row.
                    if (DetailsGrid.Rows[i].Cells[7].Text != string.Empty && DetailsGrid.Rows[i].Cells[7].Text != "" && DetailsGrid.Rows[i].Cells[7].Text != "&nbsp;")
                    {
                        SubTotal += decimal.Parse(DetailsGrid.Rows[i].Cells[7].Text);
                        DetailsGrid.FooterRow.Cells[7].Text = "$" + SubTotal.ToString("F");
                        
                    }
                }
                 
            }

        }

        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        protected void btnToSalesOrders_Click(object sender, EventArgs e)
        {
            Response.Redirect("SalesOrders.aspx");
        }

        /// <summary>
        /// Changing customer discards any loaded lines and clears the entry fields, because a
        /// loaded order and its prices belong to the previous customer. It then records the new
        /// customer ID and price list in hidden fields for btn_AddItem_Click.
        /// </summary>
        protected void dd_Customer_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            DetailsGrid.DataSource = "";
            DetailsGrid.DataBind();
            table.Rows.Clear();      
            Session["SaleFromCOTable"] = table;

            txtChequeNumber.Text = "";
            txtCONumber.Text = "";
            txtChequeReceivedDate.Text = "";
            TxtSaleDate.Text = "";
            HiddenSaleCompleted.Value = "0";

            // "0" is the placeholder entry that the handlers treat as nothing chosen.
            dd_Warehouse.SelectedValue = "0";
            DDPaymentType.SelectedValue = "0";

            int customerid = -1;
            // Picking the placeholder stops after the reset; Add Item and Complete Sale both
            // refuse a "0" customer.
            if (dd_Customer.SelectedValue == "0")
            {
                return;
            }
            try
            {
                using (Entities1 mdl = new Entities1())
                {
                    HiddenCustomerId.Value = dd_Customer.SelectedValue;
                    customerid = int.Parse(dd_Customer.SelectedValue);

                    var customer = mdl.Customers.SingleOrDefault(c => c.ID == customerid);
                    if(customer != null)
                    {
                        // The name is stored as is; btn_AddItem_Click compares it against the six
                        // names it knows.
                        if (customer.PriceList != "")
                        {
                            HiddenPriceList.Value = customer.PriceList;
                        }
                        else
                        {
                            HiddenPriceList.Value = "";
                            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Price List details not available for this Customer');", true);
                        }
                    }
                    else
                    {
                        HiddenPriceList.Value = "";
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Customer Details not available');", true);
                    }

                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  dd_Customer_SelectedIndexChanged()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to Get Pricelist for the Customer');", true);
            }  
            
        }

        /// <summary>
        /// Saves the loaded lines as a sale. After the field checks it writes a header row and one
        /// detail row per grid row, moves stock in the chosen warehouse and sets each order line to
        /// Sold. SaveChanges and Commit run only after the loop, so an early return for stock or
        /// Sold status leaves nothing saved.
        /// </summary>
        protected void btnCompleteSale_Click(object sender, EventArgs e)
        {
            // Blocks submitting the same loaded lines twice; Add Item or a customer change sets
            // the flag back to "0".
            if (HiddenSaleCompleted.Value == "1")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Sale Just Completed, Load Items to do a new Sale');", true);
                return;
            }

            if (txtCONumber.Text == "")      
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Customer Order Number');", true);
                return;
            }

            if (dd_Warehouse.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Select Warehouse');", true);
                return;
            }

            if (dd_Customer.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Select Customer');", true);
                return;
            }


            if (DDPaymentStatus.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Select Payment Status');", true);
                return;
            }

            if (TxtSaleDate.Text == "")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Sale Date');", true);
                return;
            }
            // The checks above have ruled out the "0" placeholder for warehouse and customer
            // before these values are parsed.
            int warehouseid = int.Parse(dd_Warehouse.SelectedValue);
            string chequenumber = txtChequeNumber.Text;
            int customerid = int.Parse(dd_Customer.SelectedValue);
            string paymenttypeid = DDPaymentType.SelectedValue;
            string paymentstatusid = DDPaymentStatus.SelectedValue;
            string notes = txtNotes.Text;

            using (Entities1 mdl = new Entities1())
            {

                // One transaction covers the header, details, stock and order status changes so
                // they are committed together.
                using (var transaction = mdl.Database.BeginTransaction())
                {
            
                var saleid = 0;

                try
                {
                    // Lines are read from the rendered grid rows, not from the session table, so
                    // only rows bound into DetailsGrid are sold.
                    if (DetailsGrid.Rows.Count > 0)
                    {
                        saleid = 0;


                        Tbl_SaleHeader tbl_SaleHeader = new Tbl_SaleHeader();
                        tbl_SaleHeader.SaleDate = Convert.ToDateTime(TxtSaleDate.Text);
                        tbl_SaleHeader.WarehouseID = warehouseid;
                        // The employee recorded is the logged-in user whose ID Page_Load requires.
                        tbl_SaleHeader.EmployeeID = int.Parse(Session["CurrentUserID"].ToString());
                        tbl_SaleHeader.CustomerID = customerid;

                        tbl_SaleHeader.PaymentTypeID = int.Parse(paymenttypeid);
                        tbl_SaleHeader.ChequeNumber = chequenumber;
                        if (txtChequeReceivedDate.Text != "")
                        {
                            tbl_SaleHeader.ReceivedDate = Convert.ToDateTime(txtChequeReceivedDate.Text);
                        }
                        tbl_SaleHeader.PaymentStatusID = int.Parse(paymentstatusid);
                        tbl_SaleHeader.Notes = notes;



                        mdl.Tbl_SaleHeader.Add(tbl_SaleHeader);

                        saleid = tbl_SaleHeader.ID;

                        for (int row = 0; row < DetailsGrid.Rows.Count; row++)
                        {

                            var coid = 0;
                            var itemno = 0;
                            string code = "";
                            string itemdesc = "";
                            int qty = 0;
                            decimal unitprice = (decimal)0.0;
                            decimal totalprice = (decimal)0.0;
                            

                            // Each cell is parsed only when it holds text other than the &nbsp;
                            // that GridView writes for an empty value; a blank cell keeps its
                            // default of 0 or empty. Positions follow MakeDataTable: 0 order
                            // detail ID, 2 item number, 3 code, 5 quantity, 6 unit price, 7 total.
                            if (DetailsGrid.Rows[row].Cells[0].Text != string.Empty && DetailsGrid.Rows[row].Cells[0].Text != "" && DetailsGrid.Rows[row].Cells[0].Text != "&nbsp;")
                            {
                                coid = int.Parse(DetailsGrid.Rows[row].Cells[0].Text);
                            }

                            if (DetailsGrid.Rows[row].Cells[2].Text != string.Empty && DetailsGrid.Rows[row].Cells[2].Text != "" && DetailsGrid.Rows[row].Cells[2].Text != "&nbsp;")
                            {
                                itemno = int.Parse(DetailsGrid.Rows[row].Cells[2].Text);
                            }

                            if (DetailsGrid.Rows[row].Cells[3].Text != string.Empty && DetailsGrid.Rows[row].Cells[3].Text != "" && DetailsGrid.Rows[row].Cells[3].Text != "&nbsp;")
                            {
                                code = DetailsGrid.Rows[row].Cells[3].Text;
                            }

                            itemdesc = DetailsGrid.Rows[row].Cells[4].Text;

                            if (DetailsGrid.Rows[row].Cells[5].Text != string.Empty && DetailsGrid.Rows[row].Cells[5].Text != "" && DetailsGrid.Rows[row].Cells[5].Text != "&nbsp;")
                            {
                                qty = int.Parse(DetailsGrid.Rows[row].Cells[5].Text);
                            }

                            if (DetailsGrid.Rows[row].Cells[6].Text != string.Empty && DetailsGrid.Rows[row].Cells[6].Text != "" && DetailsGrid.Rows[row].Cells[6].Text != "&nbsp;")
                            {
                                unitprice = decimal.Parse(DetailsGrid.Rows[row].Cells[6].Text);
                            }

                            if (DetailsGrid.Rows[row].Cells[7].Text != string.Empty && DetailsGrid.Rows[row].Cells[7].Text != "" && DetailsGrid.Rows[row].Cells[7].Text != "&nbsp;")
                            {
                                totalprice = decimal.Parse(DetailsGrid.Rows[row].Cells[7].Text);
                            }

                            Tbl_SaleDetail tbl_SaleDetails = new Tbl_SaleDetail();
                            tbl_SaleDetails.HeaderID = saleid;
                            tbl_SaleDetails.Code = code;
                            tbl_SaleDetails.ItemNo = itemno;
                            tbl_SaleDetails.ItemDesc = itemdesc;
                            tbl_SaleDetails.ItemQuantity = qty;
                            tbl_SaleDetails.UnitCost = unitprice;
                            tbl_SaleDetails.TotalCost = totalprice;
                   

                            mdl.Tbl_SaleDetail.Add(tbl_SaleDetails);

                            // Stock is looked up by item and warehouse; an item with no inventory
                            // row in that warehouse is sold without any stock change.
                            var ProductInventory = mdl.ProductInventories.SingleOrDefault(item => item.ItemNo == itemno && item.WarehouseID == warehouseid);

                            if (ProductInventory != null)
                            {
                                // The sale is refused when the quantity exceeds the physical
                                // amount; a null PhysicalAmount makes the difference null and the
                                // comparison false, so that is refused too. Example:
                                // PhysicalAmount 5 and qty 3 pass, QtySale grows by 3 and
                                // QtyReservedForSale drops by 3.
                                if ((ProductInventory.PhysicalAmount - qty) >= 0 && ProductInventory.PhysicalAmount != null)
                                {
                                    ProductInventory.QtySale = ProductInventory.QtySale + qty;
                                    ProductInventory.QtyReservedForSale = ProductInventory.QtyReservedForSale - qty;
                                }
                                else
                                {
                                    string message = @"Quantity Requested for Item '" + code + "' is more than Physical Amount in Warehouse,Cant Make a Sale";
                                    // The item code is escaped with JavaScriptStringEncode because
                                    // it is placed inside a quoted script string.
                                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('" + HttpUtility.JavaScriptStringEncode(message) + " ');", true);
                                    return;
                                }
                                
                            }

                            
                            //Updating Customer Order Detail
                            var CustomerOrderDetail = mdl.CustomerOrderDetails.SingleOrDefault(customer_order_detail => customer_order_detail.CustomerOrderDetailID == coid);
                            if(CustomerOrderDetail != null)
                            {
                                // The status is checked again at completion, since the line may
                                // have been sold after it was loaded.
                                if (CustomerOrderDetail.ProductionOrderStatus == "Sold")
                                {
                                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Some or all ordered items have been sold already');", true);
                                    return;
                                }
                                CustomerOrderDetail.ProductionOrderStatus = "Sold";
                            }


                        }

                        // SaveChanges sends the header, details and updates in one call, and
                        // Commit then makes them permanent together.
                        mdl.SaveChanges();
                        transaction.Commit();
                        
                        // Marks the sale done so a second click is refused until items are
                        // reloaded.
                        HiddenSaleCompleted.Value = "1";
                        
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Sale Completed');", true);
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Add Items to do a Sale');", true);
                    }
                }
                catch (FormatException ex)
                {
                    // FormatException comes from the date and number parses above; the transaction
                    // is rolled back before the alert.
                    transaction.Rollback();
                    Trace.Write("Error", "**Format Exception  in  btnCompleteSale_Click()**", ex);
                    Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Check Values Entered');", true);
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    Trace.Write("Error", "**Exception  in  btnCompleteSale_Click()**", ex);
                    Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Complete Sale');", true);
                }
                }
            }
        }

        /// <summary>
        /// Copies the chosen warehouse ID to a hidden field, ignoring the "0" placeholder.
        /// </summary>
        protected void dd_Warehouse_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (dd_Warehouse.SelectedValue == "0")
            {
                return;
            }
            HiddenWarehouseID.Value = dd_Warehouse.SelectedValue;

        }
    }
}
