/*
 * Lets a logged-in user build a list of items to move from one warehouse to another and then
 * commit that list as one transfer. The pending list is a DataTable kept in Session under
 * "TransferTable". Page_Load creates it on the first request and picks it up again on each
 * postback. The add, delete and source-warehouse handlers edit it and redisplay DetailsGrid
 * through BindData. Look Up fills the description from a product code, which Add requires before
 * it will add a line. Completing the transfer reads the lines back from the grid and writes a
 * header, details and inventory transfer counts in one database transaction, then sets a completed
 * flag that blocks resubmitting the same list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

namespace PelneTo.Screens
{
    public partial class AddEditTransfer : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the pending transfer lines for the current request only; the Session entry is what
        /// carries them between requests, so each change is written back to
        /// Session["TransferTable"].
        /// </summary>
        DataTable table;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect with true ends the response, so no code below runs for a request without
            // CurrentUserID in Session.
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }
            // The first request resets both completed flags and builds an empty list; a postback
            // takes the list from Session instead.
            if (!this.Page.IsPostBack)
            {
                HiddenTransferCompleted.Value = "0";
                Session["TransferCompleted"] = "0";
                MakeDataTable();
                this.ViewState["SortDir"] = string.Empty;

            }
            else
            {
                table = (DataTable)Session["TransferTable"];
               
            }
            // On the first request this stores the new empty table, and on a postback it stores
            // the same table again. If the Session entry is gone, table stays null.
            Session["TransferTable"] = table;
        }

        /// <summary>
        /// The columns are added without a type, so they hold strings. Their order is relied on
        /// twice: btnAdd_Click compares ItemArray[0] with a product ID, and
        /// btnCompletetransfer_Click reads grid cells 1 to 6 in this order.
        /// </summary>
        private void MakeDataTable()
        {
            table = new DataTable();
            table.Columns.Add("ItemNo");
            table.Columns.Add("Code");
            table.Columns.Add("ItemDesc");
            table.Columns.Add("Quantity");
            table.Columns.Add("UnitCost");
            table.Columns.Add("TotalCost");
            
        }

        protected void toTransfers_Click(object sender, EventArgs e)
        {
            // Leaves this screen without saving the pending list.
            Response.Redirect("InventoryTransfer.aspx");
        }

        /// <summary>
        /// Runs the checks in order and stops at the first one that fails, showing a browser alert
        /// and leaving the table unchanged. When every check passes, it appends one line for an
        /// InUse product.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {

            try
            {
                int quantity ;
                string code ="";
                decimal unitcost= 0.0M;
                int fromwarehouseid = 0;

                // "0" is the value the dropdowns use when no warehouse is chosen.
                if (dd_fromWarehouse.SelectedValue == "0")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select From Warehouse');", true);
                    return;
                }
                if (dd_toWarehouse.SelectedValue == "0")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select To Warehouse');", true);
                    return;
                }
                if (dd_fromWarehouse.SelectedValue == dd_toWarehouse.SelectedValue)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('From and To Warehouses cannot be same');", true);
                    return;
                }
                // The description is filled by btnLookup_Click, so requiring it makes a successful
                // Look Up the usual step before Add.
                if (tb_ItemCode.Text == "" || tb_ItemDescription.Text == "")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Code and Click Up');", true);
                    return;
                }
                if (tb_ItemQuantity.Text == "")
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Quantity');", true);
                    return;
                }
                // Text such as "abc" or "2.5" throws FormatException, which the first catch
                // reports as 'Check Values entered'. A number beyond the int range throws
                // OverflowException, which reaches the general catch instead.
                quantity = int.Parse(tb_ItemQuantity.Text);
                if (quantity <= 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter valid Quantity');", true);
                    return;
                }
                code = tb_ItemCode.Text;
                fromwarehouseid = int.Parse(dd_fromWarehouse.SelectedValue);
                int towarehouseid = int.Parse(dd_toWarehouse.SelectedValue);
                using (Entities1 db = new Entities1())
                {
                    // SingleOrDefault throws if more than one product has this code, and that
                    // error lands in the general catch.
                    Product product = db.Products.SingleOrDefault(item => item.Code == code);
                    if (product != null)
                    {
                        // A status other than Discontinued or InUse adds nothing and shows no
                        // alert, but BindData still runs.
                        if (product.Status == "Discontinued")
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product Discontinued');", true);
                        }

                        else if (product.Status == "InUse")
                        {
                            
                            // Stock is looked up only in the source warehouse. If that warehouse
                            // has no inventory row for the product, the stock check is skipped and
                            // the item can still be added.
                            ProductInventory productinventory = db.ProductInventories.SingleOrDefault(i => i.ItemNo == product.ID && i.WarehouseID == fromwarehouseid);
                            if (productinventory != null)
                            {

                                // Available stock is physical amount minus the amount reserved for
                                // sale, minus the requested quantity. For example, with 50
                                // physical and 10 reserved, a request for 45 gives -5 and is
                                // rejected, while a request for 40 gives 0 and is accepted.
                                var checkquantity = ((productinventory.PhysicalAmount) - (productinventory.QtyReservedForSale)) - quantity ;
                                // A null difference fails the second test, so the item is not
                                // rejected here.
                                if (!(checkquantity >= 0) && checkquantity != null)
                                {
                                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Entered quantity is not available for transfer from selected Warehouse');", true);
                                    return;
                                }

                            }
                            // Without a wholesale price the unit cost stays 0, which makes the
                            // line total 0 as well.
                            if (product.WholeSalePrice != null)
                            {
                                unitcost = product.WholeSalePrice.Value; // Product WholeSalePrice is being taken as UnitCost while adding a product
                            }

                            // For example, a quantity of 4 at a unit cost of 2.50 gives a total of
                            // 10.00.
                            var totalcost = quantity * unitcost;
                            bool check = false;
                            if (table.Rows.Count > 0)
                            {
                                // Each product can appear only once in the list. To change a
                                // quantity, the user deletes the line and adds it again.
                                for (int i = 0; i < table.Rows.Count; i++)
                                {
                                    if (product.ID == int.Parse(table.Rows[i].ItemArray[0].ToString()))
                                    {
                                        check = true;
                                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product added already, Delete existing entry and add again');", true);
                                        return;
                                    }

                                }

                            }
                            if (!check)
                            {
                                // The values are added in the column order set in MakeDataTable,
                                // and each is stored as text.
                                table.Rows.Add(product.ID, code, product.Description, quantity, unitcost, totalcost);

                            }
                            // Writes the list back so that the next postback and BindData see the
                            // new line.
                            Session["TransferTable"] = table;

                            // Clears the entry boxes only after a successful add, so the next item
                            // starts from empty fields.
                            tb_ItemCode.Text = "";
                            tb_ItemDescription.Text = "";
                            tb_ItemQuantity.Text = "";
                            
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product does not exist,Check Code entered');", true);
                    }

                    // Runs after every outcome that reaches the using block, including not found
                    // and Discontinued, so the grid always shows the Session copy. Early returns
                    // skip it.
                    BindData();

                }


            }
            catch (FormatException ex)
            {
                // Reached when one of the int.Parse calls above fails on the quantity or on a
                // dropdown value.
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
        /// Reads the table from Session before binding, so the grid shows whatever was last stored
        /// there. A binding error becomes an alert rather than an unhandled exception.
        /// </summary>
        private void BindData()
        {

            try
            {

                table = (DataTable)Session["TransferTable"];
                DetailsGrid.DataSource = table;
                DetailsGrid.DataBind();
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  BindData()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Binding Grid');", true);

            }
        }

        protected void btnLookup_Click(object sender, EventArgs e)
        {
            // Clears the description and quantity before the lookup, so values left from an
            // earlier code do not stay on screen after a failed lookup.
            tb_ItemDescription.Text = "";
            tb_ItemQuantity.Text = "";

            if (tb_ItemCode.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Code and Click Look Up');", true);
                return;

            }

            var code = tb_ItemCode.Text;
            try
            {
                using (Entities1 db = new Entities1())
                {
                    // Uses the same code match as btnAdd_Click, so a code that passes Look Up also
                    // resolves in Add unless the product data changes in between.
                    Product product = db.Products.SingleOrDefault(p => p.Code == code);
                    if (product != null)
                    {
                        if (product.Status == "Discontinued")
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product Discontinued');", true);
                        }
                        else if (product.Status == "InUse")
                        {
                            // Only an InUse product fills the description; any other status leaves
                            // it empty, and that empty box then blocks Add.
                            tb_ItemDescription.Text = product.Description;
                            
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
        /// Removes a line by its grid row index. This works only while grid rows match table rows
        /// one for one and in the same order, as BindData binds them.
        /// </summary>
        protected void DetailsGrid_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            try
            {
                GridViewRow row = DetailsGrid.Rows[e.RowIndex];
                // Removes the row from the same table the method then stores in Session and
                // rebinds, so the grid and Session stay in step.
                table.Rows.RemoveAt(e.RowIndex);
                Session["TransferTable"] = table;
                BindData();
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  DetailsGrid_RowDeleting()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Deleting');", true);

            }

        }

        /// <summary>
        /// Repeats the warehouse checks from btnAdd_Click, adds a required comment and the
        /// completed-flag check, then writes the whole list in one transaction.
        /// </summary>
        protected void btnCompletetransfer_Click(object sender, EventArgs e)
        {

            if (dd_fromWarehouse.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select From Warehouse');", true);
                return;
            }
            if (dd_toWarehouse.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select To Warehouse');", true);
                return;
            }
            if (dd_fromWarehouse.SelectedValue == dd_toWarehouse.SelectedValue)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('From and To Warehouses cannot be same');", true);
                return;
            }
            if (tb_Comments.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Comments');", true);
                return;
            }
            // The hidden flag is set to "1" after a commit. It blocks submitting the same grid
            // again until the source warehouse is changed, which resets it. The Session copy covers
            // a refresh, which resubmits the earlier post with the hidden field still "0".
            if (HiddenTransferCompleted.Value == "1" || (string)Session["TransferCompleted"] == "1")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Transfer Just Completed, Load Items to do a new Transfer');", true);
                return;
            }
            // Both values are known to be nonzero and different at this point, because of the
            // checks above.
            int fromwarehouseid = int.Parse(dd_fromWarehouse.SelectedValue);
            int towarehouseid = int.Parse(dd_toWarehouse.SelectedValue);

            using (var db = new Entities1())
            {
                // Everything added to db in this method is written by one SaveChanges call. The
                // catches roll the transaction back, so a failure part way leaves the database
                // unchanged.
                using (var dbContextTransaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        // Counts the rendered grid rows, not the Session table, because the
                        // details are read from the grid cells below.
                        if (DetailsGrid.Rows.Count > 0)
                        {

                            int headerid = 0;
                            //Create  a Transfer Header  
                            Tbl_TransferHeader header = new Tbl_TransferHeader();
                            header.DateProcessed = DateTime.Now;
                            header.Warehouse_From = fromwarehouseid;
                            header.Warehouse_To= towarehouseid;
                            // Page_Load redirects any request without CurrentUserID, so the value
                            // is present here.
                            header.Who = int.Parse(Session["CurrentUserID"].ToString());
                            header.Comments = tb_Comments.Text;

                            db.Tbl_TransferHeader.Add(header);
                            // Save values to Transfer Detail Table
                            headerid = header.ID;
                            // Creates one detail record and one pair of inventory updates for each
                            // grid row.
                            for (int i = 0; i < DetailsGrid.Rows.Count; i++)
                            {
                                int itemno = 0;
                                string code = "";
                                string itemdesc = "";
                                int quantity=0;
                                decimal unitcost = 0.0M;
                                decimal totalcost = 0.0M;

                                // Cell 0 is not read, so data starts at cell 1 and cells 1 to 6
                                // follow the column order set in MakeDataTable. GridView renders
                                // an empty cell as "&nbsp;", which is why that text counts as
                                // empty and leaves the default value in place.
                                if (DetailsGrid.Rows[i].Cells[1].Text != string.Empty && DetailsGrid.Rows[i].Cells[1].Text != "" && DetailsGrid.Rows[i].Cells[1].Text != "&nbsp;")
                                {
                                    // The cell text is what the grid rendered from the table, so
                                    // the numbers are parsed back from their display form. Text
                                    // that cannot be parsed throws FormatException and is rolled
                                    // back below.
                                    itemno = int.Parse(DetailsGrid.Rows[i].Cells[1].Text);
                                }
                                if (DetailsGrid.Rows[i].Cells[2].Text != string.Empty && DetailsGrid.Rows[i].Cells[2].Text != "" && DetailsGrid.Rows[i].Cells[2].Text != "&nbsp;")
                                {
                                    code = DetailsGrid.Rows[i].Cells[2].Text;
                                }
                                if (DetailsGrid.Rows[i].Cells[3].Text != string.Empty && DetailsGrid.Rows[i].Cells[3].Text != "" && DetailsGrid.Rows[i].Cells[3].Text != "&nbsp;")
                                {
                                    itemdesc = DetailsGrid.Rows[i].Cells[3].Text;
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

                                // Each detail copies the six values read from its grid row under
                                // the header created above.
                                Tbl_TransferDetail detail = new Tbl_TransferDetail();

                                detail.HeaderID = headerid;
                                detail.Code = code;
                                detail.ItemNo = itemno;
                                detail.ItemDesc = itemdesc;
                                detail.ItemQuantity = quantity;
                                detail.UnitCost = unitcost;
                                detail.TotalCost = totalcost;
                                db.Tbl_TransferDetail.Add(detail);

                                // Stock is checked again with the same formula as btnAdd_Click,
                                // this time against the current database values. The row must
                                // exist for the source warehouse; otherwise no transfer-out is
                                // recorded for it.
                                ProductInventory productinventory = db.ProductInventories.SingleOrDefault(item => item.ItemNo == itemno && item.WarehouseID == fromwarehouseid);
                                if (productinventory != null)
                                {
                                    var checkquantity = ((productinventory.PhysicalAmount) - (productinventory.QtyReservedForSale)) - quantity;
                                    if (checkquantity >= 0)
                                    {
                                       // Only QtyTransferOut grows; PhysicalAmount is left as it
                                       // is.
                                       productinventory.QtyTransferOut = productinventory.QtyTransferOut + quantity;

                                    }
                                    else
                                    {
                                        // Returning here skips SaveChanges and Commit, so the
                                        // header and the details added so far are never written.
                                        // The transaction is disposed uncommitted when the using
                                        // block ends.
                                        string errMessage = "Quantity Requested for Item '" + code + "' is more than Physical Amount in Warehouse,Cant Make a Transfer";
                                        // JavaScriptStringEncode escapes quotes and similar
                                        // characters in the item code so the alert string stays
                                        // well formed.
                                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('" + HttpUtility.JavaScriptStringEncode(errMessage) + " ');", true);
                                        return;
                                    }
                                }
                                // If the destination warehouse has no inventory row for the item,
                                // no transfer-in is recorded, but the detail is still saved.
                                ProductInventory productinventoryto = db.ProductInventories.SingleOrDefault(item => item.ItemNo == itemno && item.WarehouseID == towarehouseid);
                                if (productinventoryto != null)
                                {

                                    productinventoryto.QtyTransferIn = productinventoryto.QtyTransferIn + quantity;

                                }
                            }
                            
                            // SaveChanges writes every pending entity and returns how many it
                            // wrote. A failure throws into the catches below, which roll the
                            // transaction back.
                            var numberofrows = db.SaveChanges();
                            if (numberofrows >= 0)
                            {
                                dbContextTransaction.Commit();
                                // Sets the flag in both the hidden field and Session, so the check
                                // near the top blocks a second commit of the same list.
                                HiddenTransferCompleted.Value = "1";
                                Session["TransferCompleted"] = "1";
                                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Transfer Completed');", true);

                            }
                        }
                        else
                        {
                            // Shown when the grid has no rows, in which case nothing is written.
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Add Items to do a Sale');", true);
                        }

                    }
                    catch (FormatException ex)
                    {
                        // Undoes anything already sent in this transaction before reporting that a
                        // cell value could not be parsed.
                        dbContextTransaction.Rollback();
                        Trace.Write("Error", "**Format Exception  in  btnCompleteSale_Click()**", ex);
                        Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Check Values Entered');", true);
                    }
                    catch (Exception ex)
                    {
                        // Any other error, including one from SaveChanges, also rolls back, so no
                        // part of the transfer is kept.
                        dbContextTransaction.Rollback();
                        Trace.Write("Error", "**Exception  in  btnCompleteSale_Click()**", ex);
                        Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Complete Sale');", true);
                    }
                }
            }

        }

        /// <summary>
        /// Changing the source warehouse empties the list, because stock for its lines was checked
        /// against the old warehouse. It also clears the inputs and resets both completed flags,
        /// which is what allows a new transfer after a commit.
        /// </summary>
        protected void dd_fromWarehouse_SelectedIndexChanged(object sender, EventArgs e)
        {
            table.Rows.Clear();
            BindData();
            tb_ItemCode.Text = "";
            tb_ItemDescription.Text = "";
            tb_ItemQuantity.Text = "";
            tb_Comments.Text = "";
            HiddenTransferCompleted.Value = "0";
            Session["TransferCompleted"] = "0";
        }
    }
}
