/*
 * Drives a single sales-entry page where a clerk picks a customer and a warehouse, looks up
 * products by code, builds a list of sale lines, and then saves the sale. The list of lines is a
 * DataTable kept in Session["SaleDetail"]. Each request reloads it in Page_Load, the add, delete
 * and edit handlers change it, and BindData rebinds DetailsGrid from the session and writes the
 * grand total into the footer. Completing a sale reads the lines back from the rendered grid cells
 * rather than from the table, and saves a header, the details and inventory changes inside one
 * database transaction. A Look Up must run before Add Item, because adding requires the
 * description that the lookup fills in.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PelneTo.Screens
{
    public partial class NewSale : System.Web.UI.Page
    {
        /// <summary>
        /// The working list of sale lines, shared by every handler. It is set in Page_Load on each
        /// request, so handlers can use it directly.
        /// </summary>
        DataTable table;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in user id the request is ended by the redirect (endResponse is
            // true), so later code, including btnCompleteSale_Click's Session["CurrentUserID"]
            // parse, can rely on the value being present.
            if(Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }
            // A first visit starts with an empty line list and a cleared completed flag, so
            // btnCompleteSale_Click is allowed to run.
            if (!this.Page.IsPostBack) // if page is loaded initially
            {
              HiddenSaleCompleted.Value = "0";
              MakeDataTable();
              this.ViewState["SortDir"] = "";
            }
            else
            {
               // On a postback, the lines built so far are reloaded from the session, because a
               // field like table does not survive between requests.
               table = (DataTable)Session["SaleDetail"];
            }
            // Storing the table back means the session always holds the same object that the
            // handlers in this request modify, so BindData's later read from the session sees
            // their changes.
            Session["SaleDetail"] = table;
        }
       // MakeDataTable - Defines the data table containing the list of Items in the Sale 
       // ItemNo,Code, Description, Quantity, UnitCost and Total COst

        private void MakeDataTable()
        {
           // Columns are untyped, so values are stored as given and read back through ToString;
           // column 0, ItemNo, holds the product ID that the duplicate check parses.
           table = new DataTable();
           table.Columns.Add("ItemNo");
           table.Columns.Add("Code");
           table.Columns.Add("ItemDesc");
           table.Columns.Add("Quantity");
           table.Columns.Add("UnitCost");
           table.Columns.Add("TotalCost");
        }
        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }
        
        // When Add Button is clicked , Product to be added along with Quantity is add to the DataTable named "table" 
        //   pricing logic and customer Price List logic is used to calculate price
        protected void btn_AddItem_Click(object sender, EventArgs e)
        {
            // FormatException, for example from int.Parse of a quantity like "abc", gets its own
            // catch and message; any other failure falls through to the general catch.
            try
            {
                int quantity = 0;
                string code = "", pricelist;
                decimal unitcost = (decimal)0.0;
                decimal totalcost = (decimal)0.0;
                int warehouseid = 0; 
                // The checks run in a fixed order and each one returns after the first alert, so
                // only one message is shown and no row is added.
                if (dd_Customer.SelectedValue == "0")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Customer');", true);
                    return;
                }
                pricelist = "";
                // The price list is read fresh from the customer record instead of from
                // HiddenPriceList, so the price used always matches the stored customer.
                using (Entities1 _context2 = new Entities1())
                {
                    int customerid = int.Parse(dd_Customer.SelectedValue);
                    Customer customer = _context2.Customers.SingleOrDefault(c => c.ID == customerid);
                    if (customer != null && customer.PriceList != null)
                    {
                        pricelist = customer.PriceList;
                    }
                }
                // Covers both a missing customer and a customer with a null price list, since
                // pricelist stays "" in either case.
                if (pricelist == "")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Price List not available for this customer');", true);
                    return;
                }
                if (txtCode.Text == "")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Code and Click Look Up');", true);
                    return;
                }
                // The description is filled only by btnLookUp_Click, so this forces a successful
                // lookup before an item can be added.
                if (tb_ItemDesc.Text == "")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Description is Empty.Enter Code and Click Look Up');", true);
                    return;
                } 
                if (dd_Warehouse.SelectedValue == "0")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Warehouse');", true);
                    return;
                }
                if (tb_ItemQuantity.Text == "")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Quantity');", true);
                    return;
                }
                // Only a positive whole number passes; "0" or "-2" parse but are rejected below,
                // and non-numeric text throws FormatException.
                quantity = int.Parse(tb_ItemQuantity.Text);
                if (quantity <= 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter valid Quantity');", true);
                    return;
                }
                code = txtCode.Text;
                warehouseid = int.Parse(dd_Warehouse.SelectedValue);
                using (Entities1 _context3 = new Entities1())
                {
                    // SingleOrDefault expects at most one product per code; it returns null when
                    // none match.
                    Product product = _context3.Products.SingleOrDefault(item => item.Code.Equals(code));
                    if (product != null)
                    {
                        if (product.Status == "Discontinued")
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product Discontinued');", true);
                            return;
                        }
                        if (product != null)
                        {
                            // Check if Quantity is available in Product Inventory for the Selected Warehouse
                            // if not, dont add product in the sales line
                            ProductInventory inventoryitem = _context3.ProductInventories.SingleOrDefault(i => i.ItemNo == product.ID && i.WarehouseID == warehouseid);
                            // When the warehouse has no inventory row for the product, no
                            // availability check is made and the line is still added.
                            if (inventoryitem != null)
                            {
                                // For example, PhysicalAmount 5 with quantity 6 gives -1, so the
                                // line is refused; quantity 5 gives 0 and is allowed.
                                if ((inventoryitem.PhysicalAmount - quantity) < 0)
                                {
                                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Entered quantity is not available in selected Warehouse');", true);
                                    return;
                                }
                            }

                            // The customer's price list name picks which product price column is
                            // used. If the name matches none of these six, or the chosen price is
                            // null, unitcost stays 0.
                            if (pricelist == "WholesalePrice")
                            {
                                if (product.WholeSalePrice != null)
                                unitcost = (decimal)(product.WholeSalePrice);
                            }
                            if (pricelist == "RetailPrice")
                            {
                                if (product.RetailPrice != null)
                                unitcost = (decimal)(product.RetailPrice);
                            }
                            if (pricelist == "ConsignmentPrice")
                            {
                                if (product.ConsignmentPrice != null)
                                unitcost = (decimal)(product.ConsignmentPrice);
                            }
                            if (pricelist == "PriceList1")
                            {
                                if (product.PriceList1 != null)
                                unitcost = (decimal)(product.PriceList1);
                            }
                            if (pricelist == "PriceList2")
                            {
                                if (product.PriceList2 != null)
                                unitcost = (decimal)(product.PriceList2);
                            }
                            if (pricelist == "PriceList3")
                            {
                                if (product.PriceList3 != null)
                                unitcost = (decimal)(product.PriceList3);
                            }
                            // The line total comes from quantity times the chosen unit price; for
                            // example, 3 × 2.50 gives 7.50.
                            totalcost = quantity * unitcost;
                            Boolean exists = false;
                            if(table.Rows.Count > 0)  // check if product is already added
                            {
                              for (int i = 0; i < table.Rows.Count; i++)
                              {
                                 // Column 0 holds the product ID, so a product can appear only
                                 // once in the list whatever quantity was entered. To change a
                                 // quantity, the existing line has to be deleted and added again.
                                 if(product.ID == int.Parse(table.Rows[i].ItemArray[0].ToString()))
                                 {
                                   exists = true;
                                   ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product added already, Delete existing entry and add again');", true);
                                   return;
                                 } 
                              }
                            }
                            if (!exists)
                            {
                                // The value order must match the columns created in MakeDataTable:
                                // ItemNo, Code, ItemDesc, Quantity, UnitCost, TotalCost.
                                table.Rows.Add(new object[] { product.ID, code, product.Description, quantity, unitcost, totalcost });
                            }
                            Session["SaleDetail"] = table;
                            // The inputs are cleared only after a successful add, so the next item
                            // needs a new code and a new lookup.
                            txtCode.Text = "";
                            tb_ItemDesc.Text = "";
                            tb_ItemQuantity.Text = "";
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product does not exist,Check Code entered');", true);
                    }
                }
                // This runs after a successful add and also after the "does not exist" alert; the
                // earlier validation returns skip it.
                BindData();
            }
            catch (FormatException fe)
            {
                // The error is written to the page trace and also raised through ELMAH before the
                // user sees a short alert.
                Trace.Write("Error", "**Exception  in  btn_AddItem_Click()**", fe);
                Elmah.ErrorSignal.FromCurrentContext().Raise(fe);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Check Values entered');", true);
                return;
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btn_AddItem_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to Add Item');", true);
                return;
            }
        }
 // BindData
 // Binds the datagrid data to the data source and
 // calculates the subtotal and sets it into the grid footer
        private void BindData()
        {
            // The running sum starts at zero, so an empty grid leaves the footer untouched because
            // the loop below is skipped.
            Decimal saletotal = (Decimal)0.0;
            try
            {
                // The table is reloaded from the session, which holds the same object that
                // Page_Load stored and the handlers modified.
                table = (DataTable)(Session["SaleDetail"]);
                DetailsGrid.DataSource = table;
                DetailsGrid.DataBind();
                if (DetailsGrid.Rows.Count > 0)
                {
                    for (int i = 0; i < DetailsGrid.Rows.Count; i++)
                    {
                        // Cell 7 of each grid row holds TotalCost. For example, rows of 7.50 and
                        // 12.00 sum to 19.50 and the footer shows "$19.50".
                        if (DetailsGrid.Rows[i].Cells[7].Text != string.Empty)
                        {
                            saletotal = saletotal + decimal.Parse(DetailsGrid.Rows[i].Cells[7].Text);
                        }
                    }
                    // The "F" format gives two decimal places for the default culture.
                    DetailsGrid.FooterRow.Cells[7].Text = "$" + (saletotal.ToString("F"));
                }
            }
            catch(Exception ex)
            {
                Trace.Write("Error", "**Exception  in  BindData()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Binding Grid');", true);
                return;
            }
        }
// Gets the Customer Id from customer selection and gets its pricelist and keeps in a hiddenfield
        protected void dd_Customer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Lines priced for the previous customer are discarded, because prices depend on the
            // customer's price list.
            table.Rows.Clear();  // clear the table if a new customer is selected
            Session["SaleDetail"] = table; // set to session
            // Binding to an empty string gives the grid no rows, so it renders empty until the
            // next BindData call.
            DetailsGrid.DataSource = "";
            DetailsGrid.DataBind();
            int customerid = -1;
            // Changing the customer also re-enables btnCompleteSale_Click after a completed sale.
            HiddenSaleCompleted.Value = "0";
            DDPaymentType.SelectedValue = "0"; // set payment type to select
            dd_Warehouse.SelectedValue = "0";   // set warehouse to select
            TxtSaleDate.Text = ""; // set sale date to empty for new input
            // When the placeholder "0" is chosen, the form is reset and no lookup is made.
            if(dd_Customer.SelectedValue == "0")
                return;
            try
            {
                // HiddenCustomerId and HiddenPriceList are written here and not read by the
                // handlers in this class.
                HiddenCustomerId.Value = dd_Customer.SelectedValue;
                using (Entities1 _context1 = new Entities1())
                {
                    customerid = int.Parse(dd_Customer.SelectedValue);
                    Customer customer1 = _context1.Customers.SingleOrDefault(c => c.ID == customerid);
                    if (customer1 != null)
                    {
                        // set Price List in the hidden field
                        if (customer1.PriceList != "")
                        {
                            HiddenPriceList.Value = customer1.PriceList;
                        }
                        else
                        {
                            // A customer whose PriceList is an empty string gets a blank hidden
                            // value and an alert.
                            HiddenPriceList.Value = "";
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Price List details not available for this Customer');", true);
                        }
                    }
                    else
                    {
                        HiddenPriceList.Value = "";
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Customer Details not available');", true);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  dd_Customer_SelectedIndexChanged()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to Get Pricelist for the Customer');", true);
                return;
            }
        }
        protected void btnToSalesOrders_Click(object sender, EventArgs e)
        {
            Response.Redirect("SalesOrders.aspx");
        }
 
// Performs a lookup on a code to get product description 
        protected void btnLookUp_Click(object sender, EventArgs e)
        {
            // The description and quantity are cleared first, so a failed or refused lookup leaves
            // no stale description that would let btn_AddItem_Click pass its check.
            tb_ItemDesc.Text = "";
            tb_ItemQuantity.Text = "";
            if (txtCode.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Code and Click Look Up');", true);
                return;
            }
            String code = txtCode.Text;
            try
            {
              using (Entities1 _context = new Entities1())
              {
                Product product = _context.Products.SingleOrDefault(p => p.Code.Equals(code));
                  // A discontinued product returns with the description still empty, so it cannot
                  // be added afterwards.
                  if (product != null)
                      if (product.Status == "Discontinued")
                      {
                          ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product Discontinued');", true);
                          return;
                      }
                  if (product != null)
                  {
                     tb_ItemDesc.Text = product.Description;
                  }
                  else
                  {
                     ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product does not exist,Check Code Entered');", true);
                  }
              }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btnLookUp_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Cant do Look Up');", true);
                return;
            }
        }

// btnCompleteSale_Click - Completes a sale and stores the header and detail information in the 
// Tbl_SaleHeader and Tbl_SaleDetail tables resepectively.  Also increases
// the value of Quantity Sale in the inventory for the items sold
        protected void btnCompleteSale_Click(object sender, EventArgs e)
        {
            // The flag is set to "1" after a commit and reset only on first load or a customer
            // change, so clicking again cannot save the same lines twice.
            if (HiddenSaleCompleted.Value == "1")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Sale Just Completed, Load Items to do a new Sale');", true);
                return;
            }
            // These checks only alert and return, before any database work starts. Payment type is
            // not checked here and is parsed later inside the transaction.
            if (dd_Warehouse.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Warehouse');", true);
                return;
            }
            if (dd_Customer.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Customer');", true);
                return;
            }
            if (DDPaymentStatus.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Payment Status');", true);
                return;
            }
            if (TxtSaleDate.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Sale Date');", true);
                return;
            }
            string chequenumber = txtChequeNumber.Text;
            string paymenttype =  DDPaymentType.SelectedValue;
            string paymentstatus = DDPaymentStatus.SelectedValue;
            string notes = txtNotes.Text;
            int warehouseid = int.Parse(dd_Warehouse.SelectedValue);

            // One context and one transaction cover the header, every detail row and every
            // inventory change, so they are committed together or not at all.
            using (Entities1 _context5 = new Entities1())
            {
                using (var transLine = _context5.Database.BeginTransaction())
                {
                try
                {
                  // The grid, not the table, is the source for the saved lines, so what is saved
                  // is what is currently displayed.
                  if (DetailsGrid.Rows.Count > 0)
                  {
                      int headerid = 0;
                      Tbl_SaleHeader saleheader = new Tbl_SaleHeader();
                      if (TxtSaleDate.Text != "")
                      {
                          saleheader.SaleDate = Convert.ToDateTime(TxtSaleDate.Text);
                      }
                      saleheader.WarehouseID = int.Parse(dd_Warehouse.SelectedValue);
                      saleheader.EmployeeID = int.Parse(Session["CurrentUserID"].ToString());
                      saleheader.CustomerID = int.Parse(dd_Customer.SelectedValue);
                      saleheader.PaymentTypeID = int.Parse(paymenttype);
                      saleheader.ChequeNumber = chequenumber;
                      // The cheque received date is optional; when it is blank, ReceivedDate is
                      // left unset.
                      if (txtChequeReceviedDate.Text != "")
                      {
                        saleheader.ReceivedDate = Convert.ToDateTime(txtChequeReceviedDate.Text);
                      }
                      saleheader.PaymentStatusID = int.Parse(paymentstatus);
                      saleheader.Notes = notes;
                      // headerid is taken from saleheader.ID right after Add, and each detail row
                      // below uses it as its HeaderID.
                      _context5.Tbl_SaleHeader.Add(saleheader);
                      headerid = saleheader.ID;
                      // Cells 2 to 7 are read as ItemNo, Code, ItemDesc, Quantity, UnitCost and
                      // TotalCost, so this order has to match the grid's column layout.
                      for (int i = 0; i < DetailsGrid.Rows.Count; i++)
                      {
                          int itemno = 0;
                          string code = "";
                          string itemdesc = "";
                          int quantity = 0;
                          decimal unitcost = (decimal)0.0;
                          decimal totalcost = (decimal)0.0;

                          // GridView renders an empty cell as "&nbsp;", so that value is treated
                          // like a blank, and the default set above is kept.
                          if (DetailsGrid.Rows[i].Cells[2].Text != string.Empty && DetailsGrid.Rows[i].Cells[2].Text != "" && DetailsGrid.Rows[i].Cells[2].Text != "&nbsp;")
                              itemno = int.Parse(DetailsGrid.Rows[i].Cells[2].Text);
                          if (DetailsGrid.Rows[i].Cells[3].Text != string.Empty && DetailsGrid.Rows[i].Cells[3].Text != "" && DetailsGrid.Rows[i].Cells[3].Text != "&nbsp;")
                              code = (DetailsGrid.Rows[i].Cells[3].Text);
                          if (DetailsGrid.Rows[i].Cells[4].Text != string.Empty && DetailsGrid.Rows[i].Cells[4].Text != "" && DetailsGrid.Rows[i].Cells[4].Text != "&nbsp;")
                              itemdesc = (DetailsGrid.Rows[i].Cells[4].Text);
                          if (DetailsGrid.Rows[i].Cells[5].Text != string.Empty && DetailsGrid.Rows[i].Cells[5].Text != "" && DetailsGrid.Rows[i].Cells[5].Text != "&nbsp;")
                              quantity = int.Parse(DetailsGrid.Rows[i].Cells[5].Text);
                          if (DetailsGrid.Rows[i].Cells[6].Text != string.Empty && DetailsGrid.Rows[i].Cells[6].Text != "" && DetailsGrid.Rows[i].Cells[6].Text != "&nbsp;")
                              unitcost = decimal.Parse(DetailsGrid.Rows[i].Cells[6].Text);
                          if (DetailsGrid.Rows[i].Cells[7].Text != string.Empty && DetailsGrid.Rows[i].Cells[7].Text != "" && DetailsGrid.Rows[i].Cells[7].Text != "&nbsp;")
                              totalcost = decimal.Parse(DetailsGrid.Rows[i].Cells[7].Text);
                          Tbl_SaleDetail saledetail = new Tbl_SaleDetail();
                          saledetail.HeaderID = headerid;
                          saledetail.Code = code;
                          saledetail.ItemNo = itemno;
                          saledetail.ItemDesc = itemdesc;
                          saledetail.ItemQuantity = quantity;
                          saledetail.UnitCost = unitcost;
                          saledetail.TotalCost = totalcost;
                          _context5.Tbl_SaleDetail.Add(saledetail);

                          // Availability is checked again at save time, because stock may have
                          // changed since the line was added.
                          ProductInventory item = _context5.ProductInventories.SingleOrDefault(i1 => i1.ItemNo == itemno && i1.WarehouseID == warehouseid);
                          if (item != null)
                          {
                              // Only QtySale is raised by the sold quantity; for example, quantity
                              // 4 adds 4 to QtySale and leaves PhysicalAmount as it is.
                              if ((item.PhysicalAmount - quantity) >= 0)
                              {
                                  item.QtySale += quantity;
                              }
                              else
                              {
                                  // The code comes from grid text, so JavaScriptStringEncode
                                  // escapes it before it is placed inside the alert's quoted
                                  // string.
                                  String msg = "Quantity Requested for Item '" + code + "' is more than Physical Amount in Warehouse,Cant Make a Sale";
                                  ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + " ');", true);
                                  // This return skips SaveChanges and Commit, so none of the
                                  // staged header, detail or inventory changes are written.
                                  return;
                              }
                          }
                      }
                    // All staged changes are saved in one call, and the transaction is committed
                    // only after that call succeeds.
                    _context5.SaveChanges();
                    transLine.Commit();
                    // Setting the flag only after the commit means a failed save can be tried
                    // again.
                    HiddenSaleCompleted.Value = "1";
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Sale Completed');", true);
                  }
                  else
                  {
                      ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Add Items to do a Sale');", true);
                  }
              }
              catch (FormatException fe)
              {
                  // Bad date or number text, from Convert.ToDateTime or int.Parse, rolls back the
                  // transaction before the alert.
                  transLine.Rollback();
                  Trace.Write("Error", "**Format Exception  in  btnCompleteSale_Click()**", fe);
                  Elmah.ErrorSignal.FromCurrentContext().Raise(fe);
                  ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Check Values Entered');", true);
                  return;
              }
              catch (Exception ex)
              {
                  // Any other failure, for example a database error during SaveChanges, also rolls
                  // back, so no partial sale is stored.
                  transLine.Rollback();
                  Trace.Write("Error", "**Exception  in  btnCompleteSale_Click()**", ex);
                  Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                  ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Complete Sale');", true);
                  return;
              }
                }
       }
     }
// Handlers for deleting a row
        protected void DetailsGrid_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
           try
            {
                GridViewRow row = DetailsGrid.Rows[e.RowIndex];
                // e.RowIndex is used as the table index, which works while grid rows and table
                // rows share the same order on a single page.
                table.Rows.RemoveAt(e.RowIndex);
                // BindData reads the session entry, which refers to this same table, so the
                // removed row is gone from the rebind and from later requests.
                BindData();
            }
            catch (Exception ex)
            {
              Trace.Write("Error", "**Exception  in  DetailsGrid_RowDeleting()**", ex);
              Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
              ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Deleting');", true);
              return;
            }
        }

       // handlers for Editing Grid
        protected void DetailsGrid_RowEditing(object sender, GridViewEditEventArgs e)
        {

            // Editing only changes which row is shown in edit mode; the table is not touched until
            // RowUpdating.
            DetailsGrid.EditIndex = e.NewEditIndex;
            BindData();
        }
        protected void DetailsGrid_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            try
            {
                // In edit mode, cell 7 holds a TextBox as its first control, which is why that
                // control is cast below.
                GridViewRow row = DetailsGrid.Rows[e.RowIndex];
                if (((TextBox)(row.Cells[7].Controls[0])).Text != string.Empty)
                {
                    // DataItemIndex maps the grid row to its table row. Only TotalCost changes, so
                    // Quantity and UnitCost keep their old values even if the new total no longer
                    // equals their product.
                    table.Rows[row.DataItemIndex]["TotalCost"] = decimal.Parse(((TextBox)(row.Cells[7].Controls[0])).Text);
                }
                else
                {
                    // An empty total keeps the row in edit mode and leaves the table unchanged.
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Total Price');", true);
                    return;
                }
                // The row leaves edit mode only after a successful update, and the rebind
                // refreshes the footer total.
                DetailsGrid.EditIndex = -1;
                BindData();
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  DetailsGrid_RowUpdating()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Update Values');", true);
                return;
            }
        }
        protected void DetailsGrid_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // Cancelling leaves edit mode without reading the TextBox, so the table keeps its
            // previous values.
            DetailsGrid.EditIndex = -1;
            BindData();
        }
    }
}
