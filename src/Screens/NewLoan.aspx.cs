/*
 * Builds a loan of stock items to a customer. The user picks a customer and warehouse, looks up
 * products by code, and adds priced lines to a pending list; the loan header, its detail lines and
 * the inventory adjustments are then written in one database transaction. The pending lines live
 * in a DataTable kept in Session["LoanTable"]. Page_Load creates it on first load and restores it
 * on each postback, so every handler that uses the table field depends on Page_Load having run
 * first. Adding and deleting lines change that table and call BindData to redisplay it with a
 * footer total, while completing the loan reads the values back from the bound grid's cells.
 * HiddenLoanCompleted marks a finished loan so the same lines are not submitted twice, and
 * changing the customer clears the pending lines and resets that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace PelneTo.Screens
{
    public partial class NewLoan : System.Web.UI.Page
    {
        /// <summary>
        /// Pending loan lines. A new page object is created for each request, so the table is
        /// carried between postbacks in Session["LoanTable"] and reassigned in Page_Load before any
        /// click handler runs.
        /// </summary>
        private DataTable table;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Requests without a logged-in user id are sent to the login page; passing true ends
            // the response, so nothing below runs for them.
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }
            // First load starts a fresh, empty line list and marks no loan as completed; a
            // postback instead picks up the list built by earlier requests.
            if (!this.Page.IsPostBack)
            {
                HiddenLoanCompleted.Value = "0";
                MakeDataTable();
                ViewState["SortDir"] = "";
            }
            else
            {
                table = (DataTable)Session["LoanTable"];
            }
            // Writing back on every load means a first visit replaces any list left in Session
            // from an earlier visit to this page.
            Session["LoanTable"] = table;
        }
        private void MakeDataTable()
        {
            // Columns are added by name only, so each is a string column; values added later are
            // stored as text and parsed back, as the duplicate check does with ItemNo.
            table = new DataTable();

            // Column order matters: the duplicate check reads ItemArray[0] as the product ID, and
            // BindData and btnCompleteLoan_Click read the bound grid cells by position, with cell
            // 1 as item number through cell 6 as total cost.
            table.Columns.Add("ItemNo");
            table.Columns.Add("Code");
            table.Columns.Add("ItemDesc");
            table.Columns.Add("Quantity");
            table.Columns.Add("UnitCost");
            table.Columns.Add("TotalCost");
        }

        /// <summary>
        /// Leaving the page keeps the table in Session, but the next first load of this page
        /// replaces it with an empty one.
        /// </summary>
        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        /// <summary>
        /// Validates the entry fields in a fixed order, showing one alert and stopping at the first
        /// failure. It then prices the product with the customer's price list, checks warehouse
        /// stock and appends one line to the pending table.
        /// </summary>
        protected void btn_AddItem_Click(object sender, EventArgs e)
        {
            try
            {
                int quantity = 0;
                var code = "";
                decimal unitcost = 0.0M;
                decimal totalcost = 0.0M;
                int? warehouseid = 0;
                // A dropdown value of "0" is treated as no selection here and in the other
                // handlers.
                if (dd_Customer.SelectedValue == "0")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Customer');", true);
                    return;
                }
                var pricelist = "";
                // The price list is read from the database on each add rather than from
                // HiddenPriceList; a customer with no price list gets an empty string and is
                // rejected just below.
                using (var context = new Entities1())
                {
                    var customerid = int.Parse(dd_Customer.SelectedValue);
                    var customer = context.Customers.SingleOrDefault(c => c.ID == customerid);
                    if (customer != null && customer.PriceList != null)
                    {
                        pricelist = customer.PriceList;
                    }
                }
                if(pricelist=="")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Price List not available for this customer');", true);
                    return;
                }
                if (txtCode.Text == "")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Code and Click Look Up');", true);
                    return;
                }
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
               
                // A non-numeric quantity makes int.Parse throw a FormatException, which the first
                // catch turns into the Check Values entered alert.
                quantity = int.Parse(tb_ItemQuantity.Text);
                if (quantity <= 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter valid Quantity');", true);
                    return;
                }
                code = txtCode.Text;
                warehouseid = int.Parse(dd_Warehouse.SelectedValue);
                using (var context = new Entities1())
                {
                    // SingleOrDefault returns null for an unknown code and throws if more than one
                    // product shares the code, which lands in the general catch.
                    var product = context.Products.SingleOrDefault(item => item.Code == code);
                    if (product !=null && product.Status=="Discontinued")
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product Discontinued');", true);
                        return;
                    }
                    if (product != null)
                    {
                        // Available stock is the physical amount minus the quantity already
                        // reserved for sale. Example: 20 physical and 5 reserved leave 15, so a
                        // request for 16 is refused and 15 is accepted. When the product has no
                        // inventory row for the warehouse, no stock check is made and the line is
                        // still added.
                        var prodinv = context.ProductInventories.SingleOrDefault(i => i.ItemNo == product.ID && i.WarehouseID == warehouseid);
                        if(prodinv !=null)
                        {
                            var physicalquantity = prodinv.PhysicalAmount - prodinv.QtyReservedForSale;
                            if((physicalquantity-quantity)<0)
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Entered quantity is not available in selected Warehouse');", true);
                                return;
                            }
                        }
                        // The customer's price list name selects which product price column is
                        // used. If the name matches none of these, or the chosen price is null,
                        // unitcost stays 0 and the line is added at zero cost.
                        if (pricelist == "WholesalePrice")
                        {
                            if(product.WholeSalePrice.HasValue)
                            {
                                unitcost = product.WholeSalePrice.Value;
                            }
                            
                        }
                        if (pricelist == "RetailPrice")
                        {
                            if (product.RetailPrice.HasValue)
                            {
                                unitcost = product.RetailPrice.Value;
                            }  
                        }
                        if (pricelist == "ConsignmentPrice")
                        {
                            if (product.ConsignmentPrice.HasValue)
                            {
                                unitcost = product.ConsignmentPrice.Value; 
                            }     
                        }
                        if (pricelist == "PriceList1")
                        {
                            if (product.PriceList1.HasValue)
                            {
                                unitcost = product.PriceList1.Value; 
                            } 
                        }
                        if (pricelist == "PriceList2")
                        {
                            if (product.PriceList2.HasValue)
                            {
                                unitcost = product.PriceList2.Value;
                            }
                        }
                        if (pricelist == "PriceList3")
                        {
                            if (product.PriceList3.HasValue)
                            {
                                unitcost = product.PriceList3.Value;
                            }   
                        }  
                        // Example: quantity 3 at unit cost 12.50 gives a total of 37.50.
                        totalcost = quantity * unitcost;

                        var itemfound = false;
                        // Each product may appear once. A repeat is refused by comparing product
                        // IDs with the text stored in the ItemNo column, so the user must delete
                        // the old line to change its quantity.
                        if(table.Rows.Count>0)
                        {
                            for (int i = 0; i < table.Rows.Count; i++)
                            {
                                if (product.ID == int.Parse(table.Rows[i].ItemArray[0].ToString()))
                                {
                                    itemfound = true;
                                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product added already, Delete existing entry and add again');", true);
                                    return;
                                }
                            }
                        }
                        if (!itemfound)
                        {
                            // Values are in column order; ItemNo holds the product ID, not the
                            // typed code.
                            table.Rows.Add(product.ID, code, product.Description, quantity, unitcost, totalcost);
                        }
                        Session["LoanTable"] = table;
                        // Clearing the inputs forces a new Look Up before the next add, since an
                        // empty description is rejected.
                        txtCode.Text = "";
                        tb_ItemDesc.Text = "";
                        tb_ItemQuantity.Text = "";

                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product does not exist,Check Code entered');", true);
                    }
                 
                }
                // Reached after a successful add and also after the product-not-found alert; the
                // early returns above skip it.
                BindData();
            }
            catch (FormatException ex)
            {
                Trace.Write("Error", "**Exception  in  btn_AddItem_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Check Values entered');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btn_AddItem_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to Add Item');", true);
            }
        }
        /// <summary>
        /// Rebinds the grid to the table held in Session and writes the sum of the total-cost cells
        /// (cell 6) into the footer, skipping cells whose text is empty. Example: lines of 37.50
        /// and 10.00 give a footer of $47.50. With no rows the footer is not written. Any failure,
        /// such as a cell that does not parse, is logged and shown as Error Binding Grid.
        /// </summary>
        private void BindData()
        {
            decimal val = 0.0M;
            try
            {
                table = (DataTable)Session["LoanTable"];
                DetailsGrid.DataSource = table;
                DetailsGrid.DataBind();
                if (DetailsGrid.Rows.Count > 0)
                {
                    for (int i = 0; i < DetailsGrid.Rows.Count; i++)
                    {
                        if (DetailsGrid.Rows[i].Cells[6].Text != string.Empty)
                        {
                            val = val + decimal.Parse(DetailsGrid.Rows[i].Cells[6].Text);
                        }
                    }
                    // The F format uses the culture's default number of decimal places, such as
                    // two.
                    DetailsGrid.FooterRow.Cells[6].Text = "$" + val.ToString("F");
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  BindData()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Binding Grid');", true);
            }
        }

        /// <summary>
        /// Prices depend on the customer's price list, so changing the customer discards every
        /// pending line and resets warehouse, loan date and the completed flag before loading the
        /// new customer's details.
        /// </summary>
        protected void dd_Customer_SelectedIndexChanged(object sender, EventArgs e)
        {
            table.Rows.Clear();
            Session["LoanTable"] = table;
            DetailsGrid.DataSource = "";
            DetailsGrid.DataBind();
            var customerid = -1;
            HiddenLoanCompleted.Value = "0";
            dd_Warehouse.SelectedValue = "0";
            TxtLoanDate.Text = "";
            // Choosing the "0" entry just leaves the page cleared.
            if (dd_Customer.SelectedValue == "0")
            {
                return;
            }
            try
            {
                // Stores the selected customer id and the customer's price list name in hidden
                // fields. An empty price list or a missing customer sets HiddenPriceList to empty
                // and alerts the user.
                HiddenCustomerId.Value = dd_Customer.SelectedValue;
                using (var context = new Entities1())
                {
                    customerid = int.Parse(dd_Customer.SelectedValue);
                    var customer = context.Customers.SingleOrDefault(c => c.ID == customerid);
                    if (customer != null)
                    {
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
        /// Saves the pending lines as one loan: a LoanHeader, one LoanDetail per grid row with
        /// status SentOnLoan, and a reduction of each product's QtyAdjust in the chosen warehouse.
        /// All of this happens inside one transaction that commits only after every line passes the
        /// stock check.
        /// </summary>
        protected void btnCompleteLoan_Click(object sender, EventArgs e)
        {
            // Set to "1" after a successful save so a second click cannot store the same lines
            // again; only a first load and a customer change set it back to "0".
            if (HiddenLoanCompleted.Value == "1")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Loan Just Completed, Load Items for New Loan');", true);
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
            if (TxtLoanDate.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Loan Date');", true);
                return;
            }
            var warehouseid = int.Parse(dd_Warehouse.SelectedValue);
            using (var context = new Entities1())
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // The line values are read from the bound grid rather than from the table; an
                    // empty grid gets the Add Items alert and saves nothing.
                    if (DetailsGrid.Rows.Count > 0)
                    {
                        int loanheaderid = 0;
                        var loanheader = new LoanHeader();
                        if (TxtLoanDate.Text != "")
                        {
                            loanheader.LoanDate = Convert.ToDateTime(TxtLoanDate.Text);
                        }
                        loanheader.WarehouseID = int.Parse(dd_Warehouse.SelectedValue);
                        // The employee is the logged-in user from Session, which Page_Load ensures
                        // is present before any click handler runs.
                        loanheader.EmployeeID = int.Parse(Session["CurrentUserID"].ToString());
                        loanheader.CustomerID = int.Parse(dd_Customer.SelectedValue);
                        loanheader.Notes = txtNotes.Text;
                        context.LoanHeaders.Add(loanheader);
                        loanheaderid = loanheader.ID;
                        for (int i = 0; i < DetailsGrid.Rows.Count; i++)
                        {
                            var itemno = 0;
                            var code = "";
                            var desc = "";
                            var quantity = 0;
                            var unitcost = 0.0M;
                            var totalcost = 0.0M;
                            // GridView renders an empty value as "&nbsp;", so such cells, like
                            // empty ones, keep the default of 0 or an empty string instead of
                            // being parsed.
                            if (DetailsGrid.Rows[i].Cells[1].Text != string.Empty && DetailsGrid.Rows[i].Cells[1].Text != "" && DetailsGrid.Rows[i].Cells[1].Text != "&nbsp;")
                            {
                                itemno = int.Parse(DetailsGrid.Rows[i].Cells[1].Text);
                            }

                            if (DetailsGrid.Rows[i].Cells[2].Text != string.Empty && DetailsGrid.Rows[i].Cells[2].Text != "" && DetailsGrid.Rows[i].Cells[2].Text != "&nbsp;")
                            {
                                code = DetailsGrid.Rows[i].Cells[2].Text;
                            }
                            if (DetailsGrid.Rows[i].Cells[3].Text != string.Empty && DetailsGrid.Rows[i].Cells[3].Text != "" && DetailsGrid.Rows[i].Cells[3].Text != "&nbsp;")
                            {
                                desc = DetailsGrid.Rows[i].Cells[3].Text;
                            }
                            if (DetailsGrid.Rows[i].Cells[4].Text != string.Empty && DetailsGrid.Rows[i].Cells[4].Text != "" && DetailsGrid.Rows[i].Cells[4].Text != "&nbsp;")
                            {
                                quantity = int.Parse(DetailsGrid.Rows[i].Cells[4].Text);
                            }
                            if (DetailsGrid.Rows[i].Cells[5].Text != string.Empty && DetailsGrid.Rows[i].Cells[5].Text != "" && DetailsGrid.Rows[i].Cells[5].Text != "&nbsp;")
                            {
                                unitcost = decimal.Parse(DetailsGrid.Rows[i].Cells[5].Text);
                            }
                            if (DetailsGrid.Rows[i].Cells[6].Text != string.Empty && DetailsGrid.Rows[i].Cells[6].Text != "" && DetailsGrid.Rows[i].Cells[6].Text != "&nbsp;")
                            {
                                totalcost = decimal.Parse(DetailsGrid.Rows[i].Cells[6].Text);
                            }

                            var loandetail = new LoanDetail();
                            loandetail.HeaderID = loanheaderid;
                            loandetail.Code = code;
                            loandetail.ItemNo = itemno;
                            loandetail.ItemDesc = desc;
                            loandetail.ItemQuantity = quantity;
                            loandetail.UnitCost = unitcost;
                            loandetail.TotalCost = totalcost;
                            loandetail.Status = "SentOnLoan";
                            context.LoanDetails.Add(loandetail);
                            // The stock check from btn_AddItem_Click is repeated so that a change
                            // in stock since the line was added is caught. Example: 15 available
                            // and 4 loaned reduces QtyAdjust by 4; 3 available and 4 requested
                            // stops the whole loan.
                            var prodinv = context.ProductInventories.SingleOrDefault(item => item.ItemNo == itemno && item.WarehouseID == warehouseid);
                            if (prodinv !=null)
                            {
                                var physicalquantity = prodinv.PhysicalAmount - prodinv.QtyReservedForSale;
                                if ((physicalquantity - quantity) >= 0)
                                {
                                    prodinv.QtyAdjust = prodinv.QtyAdjust - quantity;
                                }
                                else
                                {
                                    var msg = "Quantity Requested for Item '" + code + "' is more than Physical Amount in Warehouse,Cant Make a Sale";
                                    // The item code is JavaScript-encoded so quotes in it cannot
                                    // break the alert script.
                                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + " ');", true);
                                    // Returning here skips SaveChanges, so none of the header,
                                    // detail or inventory changes in this context are written, and
                                    // the transaction is disposed without being committed.
                                    return;
                                }
                            }
                        }
                     
                        // SaveChanges writes the header, details and inventory changes together,
                        // and Commit makes them permanent only after that succeeds; any exception
                        // before Commit reaches a catch that rolls back.
                        context.SaveChanges();
                        transaction.Commit();
                        LblLoanNumber.Text = "Loan Invoice Number: " + loanheader.ID;
                        // Blocks a repeat submission of these lines until a first load or a
                        // customer change resets the flag.
                        HiddenLoanCompleted.Value = "1";
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Loan Completed');", true);
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Add Items to perform a Loan');", true);
                    }
                }
                catch (FormatException ex)
                {
                    // A FormatException here comes from parsing the loan date or a grid cell;
                    // either way nothing is committed.
                    transaction.Rollback();
                    Trace.Write("Error", "**Format Exception  in  btnCompleteLoan_Click()**", ex);
                    Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Check Values Entered');", true);
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    Trace.Write("Error", "**Exception  in  btnCompleteLoan_Click()**", ex);
                    Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Perform Loan');", true);
                }
            }
        }

        protected void btnToLoans_Click(object sender, EventArgs e)
        {
            Response.Redirect("Loans.aspx");
        }

        /// <summary>
        /// Fills the description for a product code so btn_AddItem_Click can accept it. Quantity
        /// and description are cleared first, so a failed look-up leaves the description empty and
        /// adding is refused. Only products with status InUse get a description; statuses other
        /// than Discontinued show no message and leave it empty.
        /// </summary>
        protected void btnLookUp_Click(object sender, EventArgs e)
        {
            tb_ItemDesc.Text = "";
            tb_ItemQuantity.Text = "";
            if (txtCode.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Code and Click Look Up');", true);
                return;
            }
            var code = txtCode.Text;
            try
            {
                using (var context = new Entities1())
                {
                    // SingleOrDefault throws if more than one product has this code, which the
                    // catch reports as Cant do Look Up.
                    var item = context.Products.SingleOrDefault(p => p.Code == code);
                    if (item != null)
                    {
                        if(item.Status == "Discontinued")
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product Discontinued');", true);
                        }
                        else if(item.Status=="InUse")
                        {
                            tb_ItemDesc.Text = item.Description;
                        }
                        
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
            }
            
        }

        /// <summary>
        /// Removes the table row at the grid's row index, which relies on the grid rows being in
        /// the same order as the table rows, then rebinds and recomputes the footer total.
        /// </summary>
        protected void DetailsGrid_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            try
            {
                GridViewRow row = DetailsGrid.Rows[e.RowIndex];
                table.Rows.RemoveAt(e.RowIndex);
                BindData();
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  DetailsGrid_RowDeleting()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Deleting');", true);
            }
        }
    }
}
