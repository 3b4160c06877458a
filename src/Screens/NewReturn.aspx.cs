/*
 * Builds a return or sale from an existing loan: the user picks a customer, loads that loan's
 * detail lines into a grid, enters how many of each item came back and how many were sold, then
 * completes the whole batch in one database transaction. The grid rows live in a DataTable kept in
 * Session["Return"], which Page_Load restores on every postback and which the load, edit and bind
 * methods all read and write. The customer change handler has to run before items are loaded,
 * because it fills the hidden customer ID and price list fields that the load step checks.
 * Completing writes return and sale headers and details, adjusts warehouse inventory and marks
 * loan lines as sold or returned.
 */
using System;
using System.Data;
using System.Linq;


namespace PelneTo.Screens
{
    public partial class NewReturn : System.Web.UI.Page
    {
        /// <summary>
        /// Rows of the return being prepared, with ten columns from loan detail ID through total
        /// cost. The field exists only for one request; Page_Load reloads it from Session["Return"]
        /// on each postback, so any change has to reach that session entry to survive to the next
        /// request.
        /// </summary>
        DataTable table;

        /// <summary>
        /// Sends anonymous visitors to the login page, then sets up the shared table. A first visit
        /// gets a new empty table and clears the completed flag, while a postback picks up the
        /// table from session.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["CurrentUserID"] == null)
            {
                // Passing true ends the response here, so none of the setup below runs for a
                // visitor without a user ID in session.
                Response.Redirect("Login.aspx", true);
            }

            if (!Page.IsPostBack)
            {
                HiddenReturnCompleted.Value = "0";
                MakeDataTable();
            }
            else
            {
                table = (DataTable)Session["Return"];
            }
            // Writes the table back to session. On a first visit this stores the new empty table,
            // so later handlers that cast Session["Return"] find a table and not null.
            Session["Return"] = table;
        }

        /// <summary>
        /// Replaces the field with a new table whose column order matches the grid cells that later
        /// handlers read by index: cell 1 is ID, cell 6 QuantitySent, cell 7 QuantityReturned, cell
        /// 8 QuantityForSale, cell 9 UnitCost and cell 10 TotalCost.
        /// </summary>
        private void MakeDataTable()
        {
            table = new DataTable();
            table.Columns.Add("ID");
            table.Columns.Add("HeaderID");
            table.Columns.Add("ItemNo");
            table.Columns.Add("Code");
            table.Columns.Add("ItemDesc");
            table.Columns.Add("QuantitySent");
            table.Columns.Add("QuantityReturned");
            table.Columns.Add("QuantityForSale");
            table.Columns.Add("UnitCost");
            table.Columns.Add("TotalCost");
        }

        /// <summary>
        /// Loads every detail line of the entered loan into the table, after checking that a
        /// customer is chosen, a loan number is entered, a price list is known and the number
        /// parses. Each row starts with zero returned and zero for sale, so the user has to edit
        /// the rows before completing. Unit cost comes from whichever product price column the
        /// customer's price list names.
        /// </summary>
        protected void btn_AddItem_Click(object sender, EventArgs e)
        {
            int loannumber = -1;
            int customerid = -1;

            // Starts from an empty table so that loading a loan replaces any rows shown earlier
            // instead of adding to them.
            table.Rows.Clear();

            if (dd_Customer.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Customer');", true);
                return;
            }

            if (txtLoanNumber.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Loan Number');", true);
                return;
            }

            HiddenReturnCompleted.Value = "0";
            string pricelist = "";
            pricelist = HiddenPriceList.Value;
            // The hidden price list is filled only by the customer change handler, so an empty
            // value means no customer was picked on this page or the customer has no price list.
            if (pricelist == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Price List not available for this customer');", true);
                return;
            }

            // TryParse rejects text such as "12a" with an alert, where int.Parse would throw.
            if (!int.TryParse(txtLoanNumber.Text, out loannumber))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Check Values Entered');", true);
                return;
            }
            if (table == null)
            {
                MakeDataTable();
            }
            try
            {
                // The hidden customer ID is set when the customer dropdown changes; if it is still
                // empty, int.Parse throws and the catch below shows the generic error alert.
                customerid = int.Parse(HiddenCustomerId.Value);
                using (Entities1 _db = new Entities1())
                {
                    // SingleOrDefault returns null when no loan header has this ID, which leads to
                    // the 'does not exist' alert below; it throws if more than one matches, and
                    // the catch handles that.
                    LoanHeader loanheader = _db.LoanHeaders.SingleOrDefault(header => header.ID == loannumber);

                    if (loanheader != null)
                    {
                        // Stops the customer from loading a loan that belongs to someone else,
                        // since the return and sale are later recorded under the selected
                        // customer.
                        if (loanheader.CustomerID != customerid)
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Loan Number and Customer does not match');", true);
                            return;
                        }
                        else
                        {
                            var loandetails = (from detail in _db.LoanDetails
                                               where detail.HeaderID == loannumber
                                               select detail).ToList();
                            if (loandetails != null)
                            {
                                foreach (var detail in loandetails)
                                {
                                    // A single line already marked SoldOrReturned blocks the whole
                                    // loan, so a loan is returned or sold only once.
                                    if (detail.Status == "SoldOrReturned")
                                    {
                                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Some or all  items have been Returned/Sold already');", true);
                                        return;
                                    }
                                    int quantitysent = 0;
                                    decimal unitcost = 0.0M;
                                    decimal totalcost = 0.0M;
                                    int itemno = detail.ItemNo;
                                    quantitysent = detail.ItemQuantity;

                                    /* Get Pricing */
                                    Product product = _db.Products.SingleOrDefault(p => p.ID == itemno);
                                    if (product != null)
                                    {

                                        // Only one of these six checks can match the stored price
                                        // list name. If the name matches none of them, or the
                                        // chosen price is null, unitcost stays 0. For example,
                                        // price list "RetailPrice" with RetailPrice 4.50 gives a
                                        // unit cost of 4.50.
                                        if (pricelist == "WholesalePrice")
                                        {
                                            if (product.WholeSalePrice != null)
                                            {
                                                unitcost = product.WholeSalePrice.Value;
                                            }
                                        }

                                        if (pricelist == "RetailPrice")
                                        {
                                            if (product.RetailPrice != null)
                                            {
                                                unitcost = product.RetailPrice.Value;
                                            }
                                        }

                                        if (pricelist == "ConsignmentPrice")
                                        {
                                            if (product.ConsignmentPrice != null)
                                            {
                                                unitcost = product.ConsignmentPrice.Value;
                                            }
                                        }

                                        if (pricelist == "PriceList1")
                                        {
                                            if (product.PriceList1 != null)
                                            {
                                                unitcost = product.PriceList1.Value;
                                            }
                                        }

                                        if (pricelist == "PriceList2")
                                        {
                                            if (product.PriceList2 != null)
                                            {
                                                unitcost = product.PriceList2.Value;
                                            }
                                        }

                                        if (pricelist == "PriceList3")
                                        {
                                            if (product.PriceList3 != null)
                                            {
                                                unitcost = product.PriceList3.Value;
                                            }
                                        }

                                    }

                                    // Arguments follow the table's column order: returned and for
                                    // sale start at 0 and are filled in through grid editing.
                                    table.Rows.Add(detail.ID, detail.HeaderID, detail.ItemNo, detail.Code, detail.ItemDesc,
                                        quantitysent, 0, 0, unitcost, totalcost);
                                }
                            }

                            // Saves the filled table to session before binding, because BindData
                            // reads the table from session and not from the field.
                            Session["Return"] = table;
                            BindData();
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Loan Number does not exist');", true);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go to the trace and to Elmah, and the user sees only a short alert.
                Trace.Write("Error", "**Exception  in  btn_AddItem_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to Add Items for Return');", true);
            }
        }

        /// <summary>
        /// Binds the grid to the session table, then totals the text of cell 10 (TotalCost) over
        /// all rendered rows and shows it in the footer. Empty cells and cells rendered as
        /// "&amp;nbsp;" are skipped. For example, totals of 10 and 5.5 with one blank row give
        /// "$15.50", since "F" formats with two decimals.
        /// </summary>
        private void BindData()
        {
            table = (DataTable)Session["Return"];
            DetailsGrid.DataSource = table;
            DetailsGrid.DataBind();
            decimal totalamount = 0.0M;
            if (DetailsGrid.Rows.Count > 0)
            {
                for (int i = 0; i < DetailsGrid.Rows.Count; i++)
                {
                    if (DetailsGrid.Rows[i].Cells[10].Text != string.Empty && DetailsGrid.Rows[i].Cells[10].Text != "" && DetailsGrid.Rows[i].Cells[10].Text != "&nbsp;")
                    {
                        totalamount = totalamount + decimal.Parse(DetailsGrid.Rows[i].Cells[10].Text);
                    }
                }
                // Runs only when the grid has rows, so an empty grid gets no footer total.
                DetailsGrid.FooterRow.Cells[10].Text = "$" + totalamount.ToString("F");
            }
        }

        /// <summary>
        /// Leaves the page without saving; the in-progress table stays in session until another
        /// load or a customer change replaces it.
        /// </summary>
        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        protected void btnToReturns_Click(object sender, EventArgs e)
        {
            Response.Redirect("Returns.aspx");
        }

        /// <summary>
        /// Resets the form for a new customer: clears the grid, the session table, loan and payment
        /// fields and the completed flag. If a real customer is selected, it stores their ID and
        /// price list name in hidden fields for btn_AddItem_Click to use.
        /// </summary>
        protected void dd_Customer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Binding to an empty string clears the rows shown on screen; the session table is
            // cleared separately on the next line.
            DetailsGrid.DataSource = "";
            DetailsGrid.DataBind();
            table.Rows.Clear();
            Session["Return"] = table;
            txtChequeNumber.Text = "";
            txtLoanNumber.Text = "";
            txtChequeReceivedDate.Text = "";
            TxtReturnDate.Text = "";
            HiddenReturnCompleted.Value = "0";
            dd_Warehouse.SelectedValue = "0";
            DDPaymentType.SelectedValue = "0";

            int customerid = -1;

            // "0" is the 'no customer' choice. The reset above still applies, but no lookup is
            // made.
            if (dd_Customer.SelectedValue == "0")
            {
                return;
            }

            try
            {
                using (Entities1 _db = new Entities1())
                {
                    // The ID is saved before parsing, so the hidden field takes the dropdown value
                    // even if a later step fails.
                    HiddenCustomerId.Value = dd_Customer.SelectedValue;
                    customerid = int.Parse(dd_Customer.SelectedValue);
                    Customer customer = _db.Customers.SingleOrDefault(c => c.ID == customerid);
                    if (customer != null)
                    {
                        // An empty price list name leaves the hidden field empty, which makes
                        // btn_AddItem_Click refuse to load items for this customer.
                        if (customer.PriceList != "")
                        {
                            HiddenPriceList.Value = customer.PriceList;
                        }
                        else
                        {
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
            }
        }

        /// <summary>
        /// Completes the return or sale for the rows in the grid. After the field checks, one pass
        /// finds whether any row has a returned quantity or a sale quantity above zero. A second
        /// pass, inside a transaction, adds headers and details, puts loaned stock back, books
        /// sales against warehouse stock and marks each loan line SoldOrReturned. Values are read
        /// from the rendered grid cells and not from the session table.
        /// </summary>
        protected void btnCompleteReturn_Click(object sender, EventArgs e)
        {
            int warehouseid;
            string chequenumber;
            int customerid;
            string paymenttype;
            string paymentstatus;
            bool doReturn = false;
            bool doSale = false;

            // The flag is set to "1" after a successful commit and cleared when items are loaded
            // or the customer changes, so a second click cannot record the same rows twice.
            if (HiddenReturnCompleted.Value == "1")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Return/Sale Just Completed, Load Items to do a new Return');", true);
                return;
            }

            if (txtLoanNumber.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Loan Number');", true);
                return;
            }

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
            if (TxtReturnDate.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Return Date');", true);
                return;
            }

            if (txtSaleDate.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Sale Date');", true);
                return;
            }

            warehouseid = int.Parse(dd_Warehouse.SelectedValue);
            chequenumber = txtChequeNumber.Text;
            customerid = int.Parse(dd_Customer.SelectedValue);
            paymenttype = DDPaymentType.SelectedValue;
            paymentstatus = DDPaymentStatus.SelectedValue;

            Tbl_SaleHeader Tbl_SaleHeader = new Tbl_SaleHeader();
            ReturnHeader returnHeader = new ReturnHeader();
            using (Entities1 _db = new Entities1())
            {
                // Every SaveChanges below runs inside this transaction. An early return leaves
                // without calling Commit, and disposing an uncommitted transaction rolls it back,
                // which undoes inventory changes already saved in this pass.
                using (var transaction = _db.Database.BeginTransaction())
                {
                    try
                    {
                        if (DetailsGrid.Rows.Count > 0)
                        {
                            for (int i = 0; i < DetailsGrid.Rows.Count; i++)
                            {
                                // Checks for an empty string and for "&nbsp;", which the grid
                                // renders for blank cells, before int.Parse. A non-numeric value
                                // throws FormatException, which is caught below.
                                if (DetailsGrid.Rows[i].Cells[7].Text != string.Empty && DetailsGrid.Rows[i].Cells[7].Text != "" &&
                                    DetailsGrid.Rows[i].Cells[7].Text != "&nbsp;" && int.Parse(DetailsGrid.Rows[i].Cells[7].Text) > 0)
                                {
                                    doReturn = true;
                                }
                                if (DetailsGrid.Rows[i].Cells[8].Text != string.Empty && DetailsGrid.Rows[i].Cells[8].Text != "" &&
                                   DetailsGrid.Rows[i].Cells[8].Text != "&nbsp;" && int.Parse(DetailsGrid.Rows[i].Cells[8].Text) > 0)
                                {
                                    doSale = true;
                                }
                            }
                        }

                        // A grid where every row has zero returned and zero for sale would produce
                        // headers with no details, so it is refused.
                        if ((!doReturn) && (!doSale))
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Perform Sale or Return as Return items and Sale items are 0');", true);
                            return;
                        }

                        if (DetailsGrid.Rows.Count > 0)
                        {

                            //Make Return Header
                            if (doReturn)
                            {
                                if (TxtReturnDate.Text != null)
                                {
                                    returnHeader.ReturnDate = Convert.ToDateTime(TxtReturnDate.Text);
                                }
                                returnHeader.WarehouseID = warehouseid;
                                // The employee is the logged-in user whose ID Page_Load required
                                // to be in session.
                                returnHeader.EmployeeID = int.Parse(Session["CurrentUserID"].ToString());
                                returnHeader.CustomerID = customerid;
                                returnHeader.Notes = txtReturnNotes.Text;
                                _db.ReturnHeaders.Add(returnHeader);
                            }

                            //Make Sale Header
                            if (doSale)
                            {
                                Tbl_SaleHeader.SaleDate = Convert.ToDateTime(txtSaleDate.Text);
                                Tbl_SaleHeader.WarehouseID = warehouseid;
                                Tbl_SaleHeader.EmployeeID = int.Parse(Session["CurrentUserID"].ToString());
                                Tbl_SaleHeader.CustomerID = customerid;
                                // The payment type dropdown is not checked for "0" above, so it is
                                // stored as it parses.
                                Tbl_SaleHeader.PaymentTypeID = int.Parse(paymenttype);
                                Tbl_SaleHeader.ChequeNumber = chequenumber;
                                // The cheque received date is optional; the other date fields are
                                // required by the checks above.
                                if (txtChequeReceivedDate.Text != "")
                                {
                                    Tbl_SaleHeader.ReceivedDate = Convert.ToDateTime(txtChequeReceivedDate.Text);
                                }
                                Tbl_SaleHeader.PaymentStatusID = int.Parse(paymentstatus);
                                Tbl_SaleHeader.Notes = txtSaleNotes.Text;
                                _db.Tbl_SaleHeader.Add(Tbl_SaleHeader);
                            }

                            // Handles one grid row per loan detail. The loaned quantity is added
                            // back to the warehouse first, then any sold quantity is booked
                            // against that stock, any returned quantity is recorded, and the loan
                            // line is marked as done.
                            for (int i = 0; i < DetailsGrid.Rows.Count; i++)
                            {
                                int loandetailid = 0;
                                int itemno = 0;
                                string code = "";
                                string itemdesc = "";
                                int loanquantity = 0;
                                int returnquantity = 0;
                                int salequantity = 0;
                                decimal unitcost = 0.0M;
                                decimal totalcost = 0.0M;
                                if (DetailsGrid.Rows[i].Cells[1].Text != string.Empty && DetailsGrid.Rows[i].Cells[1].Text != "" && DetailsGrid.Rows[i].Cells[1].Text != "&nbsp;")
                                {
                                    loandetailid = int.Parse(DetailsGrid.Rows[i].Cells[1].Text);
                                }
                                if (DetailsGrid.Rows[i].Cells[2].Text != string.Empty && DetailsGrid.Rows[i].Cells[2].Text != "" && DetailsGrid.Rows[i].Cells[2].Text != "&nbsp;")
                                {
                                    int.Parse(DetailsGrid.Rows[i].Cells[2].Text);
                                }
                                if (DetailsGrid.Rows[i].Cells[3].Text != string.Empty && DetailsGrid.Rows[i].Cells[3].Text != "" && DetailsGrid.Rows[i].Cells[3].Text != "&nbsp;")
                                {
                                    itemno = int.Parse(DetailsGrid.Rows[i].Cells[3].Text);
                                }
                                code = DetailsGrid.Rows[i].Cells[4].Text;
                                itemdesc = DetailsGrid.Rows[i].Cells[5].Text;
                                if (DetailsGrid.Rows[i].Cells[6].Text != string.Empty && DetailsGrid.Rows[i].Cells[6].Text != "" && DetailsGrid.Rows[i].Cells[6].Text != "&nbsp;")
                                {
                                    loanquantity = int.Parse(DetailsGrid.Rows[i].Cells[6].Text);
                                }
                                if (DetailsGrid.Rows[i].Cells[7].Text != string.Empty && DetailsGrid.Rows[i].Cells[7].Text != "" && DetailsGrid.Rows[i].Cells[7].Text != "&nbsp;")
                                {
                                    returnquantity = int.Parse(DetailsGrid.Rows[i].Cells[7].Text);
                                }
                                if (DetailsGrid.Rows[i].Cells[8].Text != string.Empty && DetailsGrid.Rows[i].Cells[8].Text != "" && DetailsGrid.Rows[i].Cells[8].Text != "&nbsp;")
                                {
                                    salequantity = int.Parse(DetailsGrid.Rows[i].Cells[8].Text);
                                }
                                if (DetailsGrid.Rows[i].Cells[9].Text != string.Empty && DetailsGrid.Rows[i].Cells[9].Text != "" && DetailsGrid.Rows[i].Cells[9].Text != "&nbsp;")
                                {
                                    unitcost = decimal.Parse(DetailsGrid.Rows[i].Cells[9].Text);
                                }
                                if (DetailsGrid.Rows[i].Cells[10].Text != string.Empty && DetailsGrid.Rows[i].Cells[10].Text != "" && DetailsGrid.Rows[i].Cells[10].Text != "&nbsp;")
                                {
                                    totalcost = decimal.Parse(DetailsGrid.Rows[i].Cells[10].Text);
                                }

                                //Adjust stock levels in Warehouse
                                ProductInventory warehouseitem = _db.ProductInventories.SingleOrDefault(item => item.ItemNo == itemno && item.WarehouseID == warehouseid);
                                if (warehouseitem == null)
                                {
                                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Find item in Inventory');", true);
                                    return;
                                }

                                //Add Loan items back to Physical Amount in Warehouse
                                warehouseitem.QtyAdjust = warehouseitem.QtyAdjust + loanquantity;
                                // This save also inserts any headers added above, so their
                                // database-generated IDs are set before the detail rows copy them
                                // into HeaderID. It also stores the stock adjustment before
                                // PhysicalAmount is read below.
                                _db.SaveChanges();	//Commit again to recalculate Physical Amount

                                //Reduce Physical amount for each Sale Item
                                if (doSale && (salequantity > 0))
                                {
                                    //Make Sale Details
                                    Tbl_SaleDetail tbl_SaleDetail = new Tbl_SaleDetail();
                                    tbl_SaleDetail.HeaderID = Tbl_SaleHeader.ID;
                                    tbl_SaleDetail.Code = code;
                                    tbl_SaleDetail.ItemNo = itemno;
                                    tbl_SaleDetail.ItemDesc = itemdesc;
                                    tbl_SaleDetail.ItemQuantity = salequantity;
                                    tbl_SaleDetail.UnitCost = unitcost;
                                    tbl_SaleDetail.TotalCost = totalcost;
                                    _db.Tbl_SaleDetail.Add(tbl_SaleDetail);

                                    // PhysicalAmount is nullable. If it is null, the subtraction
                                    // gives null, the comparison is false, and the sale is
                                    // refused. With 3 in stock and 5 requested, 3 - 5 = -2 and the
                                    // batch is refused.
                                    int? physicalamount = warehouseitem.PhysicalAmount;
                                    if ((physicalamount - salequantity) >= 0)
                                    {
                                        warehouseitem.QtySale = warehouseitem.QtySale + salequantity;
                                    }
                                    else
                                    {
                                        string msgsale = "Quantity Requested for Item '" + code + "' is more than Physical Amount in Warehouse,Cant Make a Sale";
                                        // The item code is encoded for JavaScript before it goes
                                        // into the alert, so quotes in a code do not break the
                                        // script.
                                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('" + System.Web.HttpUtility.JavaScriptStringEncode(msgsale) + " ');", true);
                                        return;
                                    }
                                }

                                //Make Detail Entry in ReturnDetails Table
                                if (doReturn && returnquantity > 0)
                                {
                                    ReturnDetail returndetail = new ReturnDetail();
                                    returndetail.HeaderID = returnHeader.ID;
                                    returndetail.Code = code;
                                    returndetail.ItemNo = itemno;
                                    returndetail.ItemDesc = itemdesc;
                                    returndetail.ItemQuantity = returnquantity;
                                    _db.ReturnDetails.Add(returndetail);
                                }

                                //Adjust status in LoanDetails table
                                LoanDetail loanDetail = _db.LoanDetails.SingleOrDefault(detail => detail.ID == loandetailid);
                                // Checks the status again inside the transaction, in case another
                                // completed return marked this line after the items were loaded.
                                // Any such line stops and rolls back the batch.
                                if (loanDetail != null)
                                {
                                    if (loanDetail.Status == "SoldOrReturned")
                                    {
                                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Some or all  items have been Returned/Sold already');", true);
                                        return;
                                    }
                                    loanDetail.Status = "SoldOrReturned";
                                }
                            }

                            // This final save writes the details and status changes, and the
                            // commit makes the inventory adjustments from each row permanent.
                            _db.SaveChanges();
                            transaction.Commit();

                            // Marks the loaded rows as used so the guard at the top blocks a
                            // repeat completion.
                            HiddenReturnCompleted.Value = "1";
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Return Completed');", true);
                        }
                        else
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Add Items to do a Return');", true);
                        }
                    }
                    catch (FormatException fx)
                    {
                        // FormatException is caught before the general handler so that badly
                        // formatted grid values give a 'Check Values Entered' alert. Both paths
                        // roll back all changes.
                        transaction.Rollback();
                        Trace.Write("Error", "**Format Exception  in  btnCompleteReturn_Click()**", fx);
                        Elmah.ErrorSignal.FromCurrentContext().Raise(fx);
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Check Values Entered');", true);
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        Trace.Write("Error", "**Exception  in  btnCompleteReturn_Click()**", ex);
                        Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Complete Return');", true);

                    }
                }
            }
        }
        /// <summary>
        /// Stores the chosen warehouse in a hidden field. The "0" placeholder leaves the earlier
        /// value unchanged.
        /// </summary>
        protected void dd_Warehouse_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (dd_Warehouse.SelectedValue == "0")
            {
                return;
            }
            HiddenWarehouseID.Value = dd_Warehouse.SelectedValue;
        }

        /// <summary>
        /// Puts the chosen row into edit mode and rebinds from the session table, which renders
        /// text boxes in that row's editable cells.
        /// </summary>
        protected void DetailsGrid_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            DetailsGrid.EditIndex = e.NewEditIndex;
            BindData();
        }

        /// <summary>
        /// Takes the returned and sale quantities and the total cost typed into the row being
        /// edited, checks the quantities against the loaned quantity, and writes the accepted
        /// values into the session table. A blank box counts as 0. With 5 loaned, 2 returned and 3
        /// sold is accepted, while 2 and 2 is refused because every loaned item must be either
        /// returned or sold.
        /// </summary>
        protected void DetailsGrid_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            try
            {
                int loanquantity = 0;
                int returnquantity = 0;
                int salequantity = 0;
                decimal totalcost = 0.0M;

                DataTable dt = (DataTable)Session["Return"];
                System.Web.UI.WebControls.GridViewRow editRow = DetailsGrid.Rows[e.RowIndex];

                // In edit mode the loaned quantity cell is read as plain text, while cells 7, 8
                // and 10 hold a TextBox as their first control.
                loanquantity = int.Parse(editRow.Cells[6].Text);
                if (((System.Web.UI.WebControls.TextBox)editRow.Cells[7].Controls[0]).Text != string.Empty)
                {
                    returnquantity = int.Parse(((System.Web.UI.WebControls.TextBox)editRow.Cells[7].Controls[0]).Text);
                }
                else
                {
                    returnquantity = 0;
                }

                if (((System.Web.UI.WebControls.TextBox)editRow.Cells[8].Controls[0]).Text != string.Empty)
                {
                    salequantity = int.Parse(((System.Web.UI.WebControls.TextBox)editRow.Cells[8].Controls[0]).Text);
                }
                else
                {
                    salequantity = 0;
                }

                // The two single-side checks give more specific messages; the sum check below
                // would also catch these cases.
                if (returnquantity > loanquantity)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Returned items more than Loan items');", true);
                    return;
                }

                if (salequantity > loanquantity)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Sale items more than Loan items');", true);
                    return;
                }

                if (returnquantity + salequantity != loanquantity)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Returned and Sale items not tallying with Loan items');", true);
                    return;
                }

                // DataItemIndex is the row's position in the bound data source, so it picks the
                // matching DataTable row. The table object is the one held in session, so BindData
                // shows the new values.
                dt.Rows[editRow.DataItemIndex]["QuantityReturned"] = returnquantity;
                dt.Rows[editRow.DataItemIndex]["QuantityForSale"] = salequantity;

                decimal unitcost = decimal.Parse(editRow.Cells[9].Text);
                // The total cost is taken as typed in the row and is not computed from unit cost
                // and quantity.
                totalcost = decimal.Parse(((System.Web.UI.WebControls.TextBox)editRow.Cells[10].Controls[0]).Text);
                dt.Rows[editRow.DataItemIndex]["TotalCost"] = totalcost;

                // Leaving edit mode before rebinding shows the row read-only again, with the
                // footer total recalculated.
                DetailsGrid.EditIndex = -1;
                BindData();
            }
            catch (FormatException fx)
            {
                Trace.Write("Error", "**Format Exception  in  DetailsGrid_RowUpdating()**", fx);
                Elmah.ErrorSignal.FromCurrentContext().Raise(fx);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Check Values Entered');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  DetailsGrid_RowUpdating()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Update Values');", true);
            }
        }

        /// <summary>
        /// Drops edits that were not saved by leaving edit mode and rebinding from the session
        /// table, which RowUpdating did not change.
        /// </summary>
        protected void DetailsGrid_RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            DetailsGrid.EditIndex = -1;
            BindData();
        }

    }
}
