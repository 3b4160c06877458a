/*
 * Code-behind for a page that builds an inventory adjustment for one warehouse and then commits
 * it. A per-user DataTable kept in Session holds the pending lines between postbacks. Page_Load
 * restores it, the look-up and add handlers check each product against the database before adding
 * a row, and delete or a warehouse change edit the table and rebind the grid. The commit handler
 * reads the lines back from the grid's rendered cells and writes a header, detail rows and
 * inventory QtyAdjust changes inside one database transaction. A hidden field and a Session flag
 * together block a second commit of the same lines.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Web;
using Elmah;
using System.Data.Entity;

namespace PelneTo.Screens
{
    public partial class AddEditAdjustment : System.Web.UI.Page
    {
        /// <summary>
        /// Pending adjustment lines for this request. The field is rebuilt on every request, so it
        /// only lasts between postbacks because Page_Load restores it from Session["DataTable"] and
        /// stores it back.
        /// </summary>
        DataTable dt;

        /// <summary>
        /// Every request without a logged-in user is sent to the login page, and the response ends
        /// there. A first load starts an empty table and clears both "adjustment done" flags. A
        /// postback takes the table saved by the previous request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
         {
             if(Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx",true);
            }
            if (!this.Page.IsPostBack)
            {
                HiddenAdjustmentDone.Value = "0";
                Session["AdjustmentDone"] = "0";
                MakeDataTable();
                
            }
            else
            {
                dt = (DataTable)Session["DataTable"];
            }
            // This runs on both paths, so Session always holds the table that the event handlers
            // below change.
            Session["DataTable"] = dt;
        }

        /// <summary>
        /// Column order is relied on elsewhere. The duplicate check reads ItemArray[0] as the
        /// product ID, and the commit reads grid cells 1 to 7 in this same order. Keep all three in
        /// step if columns move.
        /// </summary>
        private void MakeDataTable()
        {
            dt = new DataTable();
            dt.Columns.Add("ItemNo");
            dt.Columns.Add("Code");
            dt.Columns.Add("ItemDesc");
            dt.Columns.Add("Quantity");
            dt.Columns.Add("UnitCost");
            dt.Columns.Add("TotalCost");
            dt.Columns.Add("Why");
           
        }
       
        /// <summary>
        /// The description, cost, quantity and comments boxes are cleared first. An empty code, an
        /// unknown product or a product in any other status therefore leaves them blank. Only a
        /// product with status "InUse" fills description and cost.
        /// </summary>
        protected void btn_Lookup_Click(object sender, EventArgs e)
        {
            tb_Description.Text = "";  tb_Cost.Text = "";  tb_ItemQuantity.Text = ""; tb_headerComments.Text = "";
            if (tb_ItemNo.Text == "")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Code and Click Look Up');", true);
                return;
            }

            string code = tb_ItemNo.Text;
            try
            {
                using (var Context = new Entities1())
                {
                    // SingleOrDefault throws if several products share the code. The general catch
                    // below turns that into the "Error in Looking Up Item" alert.
                    var product = Context.Products.SingleOrDefault(p => p.Code == code);
                    if (product != null)
                    {
                        if (product.Status == "Discontinued")
                        {
                            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Product Discontinued');", true);
                        }
                        else if (product.Status == "InUse")
                        {
                            tb_Description.Text = product.Description;
                            // A missing wholesale price is shown as "0.0", which matches the price
                            // of zero that the add handler uses for the same product.
                            if(product.WholeSalePrice != null)
                            tb_Cost.Text = product.WholeSalePrice.Value.ToString();
                            else
                            tb_Cost.Text = "0.0";
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Product does not exist,Check Code Entered');", true);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btn_Lookup_Click()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error in Looking Up Item');", true);
            }
        }
        
        /// <summary>
        /// The checks run in order: warehouse, looked-up item, quantity present and non-zero,
        /// quantity an integer, comments present. A negative quantity removes stock, and a positive
        /// one adds it.
        /// </summary>
        protected void btn_AdjustItem_Click(object sender, EventArgs e)
        {
            int Qty = 0;
            string code = "";
            decimal price = Convert.ToDecimal(0.0);
            decimal amount = Convert.ToDecimal(0.0);
            int warehouseid = 0;
            string comments = "";
            if(dd_Warehouse.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Select Warehouse');", true);
                return;
            }
            if (tb_ItemNo.Text == "" || tb_Description.Text == "")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Code and Click Look Up');", true);
                return;
            }
            if (tb_ItemQuantity.Text == string.Empty)
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Quantity');", true);
                return;
            }
            if (tb_ItemQuantity.Text == "0")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter valid Quantity');", true);
                return;
            }
            // Any text other than a plain integer is refused here, before the try block.
            if (!int.TryParse(tb_ItemQuantity.Text, out Qty))
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter valid Quantity');", true);
                return;
            }
            if (tb_headerComments.Text == "")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Comments');", true);
                return;
            }
            
            try
            {
                code = tb_ItemNo.Text;
                // The warehouse value is parsed inside the try. Text that is not a number lands in
                // the FormatException handler with the "Check Values entered" alert.
                warehouseid = int.Parse(dd_Warehouse.SelectedValue);
                comments =  tb_headerComments.Text;
                using (var Context = new Entities1())
                {
                    var product = Context.Products.SingleOrDefault(item => item.Code == code);
                    if (product != null)
                    {
                        if (product.Status == "Discontinued")
                        {
                            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Product Discontinued');", true);
                        }
                        else if (product.Status == "InUse")
                        {
                            // The product needs an inventory row in the selected warehouse. If
                            // none exists, the click ends without adding a line or showing a
                            // message.
                            var prodinventory = Context.ProductInventories.SingleOrDefault(i => (i.ItemNo == product.ID) && (i.WarehouseID == warehouseid));
                            if (prodinventory != null)
                            {
                                // A removal may not take stock below zero. For example,
                                // PhysicalAmount 5 with Qty -7 gives -2 and is refused, while Qty
                                // -5 gives 0 and is allowed. Additions are not checked.
                                if(Qty < 0)
                                {
                                    if (prodinventory.PhysicalAmount + Qty < 0)
                                    {
                                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Entered quantity is not available for Adjusting in selected Warehouse');", true);
                                        return;
                                    }
                                }
                                if (product.WholeSalePrice != null)
                                {
                                    price = product.WholeSalePrice.Value;
                                }
                                // The line total keeps the sign of the quantity here. Only its
                                // absolute value is stored in the row: Qty -3 at price 2.50 gives
                                // -7.50, saved as TotalCost 7.50.
                                amount = Qty * price;
                                bool match = false;
                                // Each product may appear only once in the pending table. The
                                // check compares the product ID with the ItemNo column, not with
                                // the typed code, so changing an existing line means deleting it
                                // and adding it again.
                                if (dt.Rows.Count > 0)
                                {
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        if (product.ID == int.Parse(dt.Rows[i].ItemArray[0].ToString()))
                                        {
                                            match = true;
                                            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Product added already, Delete existing entry and add again');", true);
                                            return;
                                        }
                                    }
                                }
                                if (!match)
                                {
                                    // The values are given in the column order set by
                                    // MakeDataTable. The comments box becomes the line's Why
                                    // value.
                                    dt.Rows.Add(product.ID, code, product.Description, Qty, price, Math.Abs(amount), comments);
                                    BindGrid();
                                }
                                Session["DataTable"] = dt;
                                tb_ItemNo.Text = "";
                                tb_Description.Text = "";
                                tb_ItemQuantity.Text = "";
                                // The entry boxes are cleared only after a line was added. Every
                                // refusal above returns early and leaves the user's input in
                                // place.
                                tb_Cost.Text = "";tb_headerComments.Text = "";
                            }
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Product does not exist,Check Code entered');", true);
                    }
                }
            }
            catch (FormatException ex)
            {
                Trace.Write("Error", "**Exception  in  btn_AddItem_Click()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Check Values entered');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btn_AddItem_Click()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to Add Item');", true);
            }
        }

        
        /// <summary>
        /// The table is taken from Session rather than from the field. This is why the handlers
        /// store dt in Session before they call here.
        /// </summary>
        private void BindGrid()
        {
            dt = (DataTable)Session["DataTable"];
            DetailsGrid.DataSource = dt;
            DetailsGrid.DataBind();
        }

        protected void toInventory_Click(object sender, EventArgs e)
        {
            Response.Redirect("InventoryAdjustment.aspx");
        }
        
        /// <summary>
        /// Pending lines were checked against the previous warehouse's inventory, so all of them
        /// are dropped. Both flags are reset so that a new adjustment can be committed.
        /// </summary>
        protected void dd_Warehouse_SelectedIndexChanged(object sender, EventArgs e)
        {
            dt.Rows.Clear();
            Session["DataTable"] = dt;
            BindGrid();
            HiddenAdjustmentDone.Value = "0";
            Session["AdjustmentDone"] = "0";
            tb_ItemNo.Text = "";
            tb_Description.Text = "";
            tb_ItemQuantity.Text = "";
            tb_Cost.Text = "";tb_headerComments.Text = "";
        }

        /// <summary>
        /// The warehouse is checked first, then the repeat-commit flags, then that the grid has
        /// lines. Only then is a database context and transaction opened.
        /// </summary>
        protected void btnCompleteAdjustments_Click(object sender, EventArgs e)
        {
            int warehouseid = 0;
            if(dd_Warehouse.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Select Warehouse');", true);
                return;
            }
            // Set to "1" after a commit so a repeated click or refresh on the same page does not
            // post the same adjustment twice; a warehouse change resets it to "0". The Session copy
            // covers a refresh, which resubmits the earlier post with the hidden field still "0".
            if (HiddenAdjustmentDone.Value == "1" || (string)Session["AdjustmentDone"] == "1")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Adjustment just completed');", true);
                return;
            }
            // The line count and all line values come from the rendered grid, not from dt. The
            // grid must therefore show every pending line, with its columns in DataTable order.
            if (DetailsGrid.Rows.Count > 0)
            {
                using (var entities = new Entities1())
                using (var transaction = entities.Database.BeginTransaction())
                    
                {
                    try
                    {
                        warehouseid = int.Parse(dd_Warehouse.SelectedValue);
                        int HeaderID = 0;
                        Tbl_AdjustmentHeader AdjustmentHeader = new Tbl_AdjustmentHeader();
                        // The header records the time, the warehouse and the user. Page_Load has
                        // already redirected any request without CurrentUserID, so the parse has a
                        // value to read.
                        AdjustmentHeader.DateProcessed = DateTime.Now;
                        AdjustmentHeader.WarehouseID = warehouseid;
                        AdjustmentHeader.Who = int.Parse(Session["CurrentUserID"].ToString());
                        entities.Tbl_AdjustmentHeader.Add(AdjustmentHeader);
                        // HeaderID is read right after Add, before SaveChanges. Each detail row
                        // below gets whatever ID the new header holds at that point.
                        HeaderID = AdjustmentHeader.ID;
                        for (int i = 0; i < DetailsGrid.Rows.Count; i++)
                        {
                            int itemno = 0;
                            string code = "";
                            string itemDesc = "";
                            int itemQty = 0;
                            decimal unitCost = Convert.ToDecimal(0.0);
                            decimal totalCost = Convert.ToDecimal(0.0);
                            string why = "";
                            // Cells are read as rendered text, so an empty bound value shows up as
                            // "&nbsp;" and must be treated like an empty cell. Cell 0 is skipped;
                            // cells 1 to 7 follow the DataTable column order ItemNo..Why.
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
                                itemDesc = DetailsGrid.Rows[i].Cells[3].Text;
                            }
                            if (DetailsGrid.Rows[i].Cells[4].Text != string.Empty && DetailsGrid.Rows[i].Cells[4].Text != "" && DetailsGrid.Rows[i].Cells[4].Text != "&nbsp;")
                            {
                                itemQty = int.Parse(DetailsGrid.Rows[i].Cells[4].Text);
                            }
                            if (DetailsGrid.Rows[i].Cells[5].Text != string.Empty && DetailsGrid.Rows[i].Cells[5].Text != "" && DetailsGrid.Rows[i].Cells[5].Text != "&nbsp;")
                            {
                                // The cost text is parsed back from what the grid rendered. A
                                // value that does not parse throws FormatException, and the first
                                // catch below handles it.
                                unitCost = decimal.Parse(DetailsGrid.Rows[i].Cells[5].Text);
                            }
                            if (DetailsGrid.Rows[i].Cells[6].Text != string.Empty && DetailsGrid.Rows[i].Cells[6].Text != "" && DetailsGrid.Rows[i].Cells[6].Text != "&nbsp;")
                            {
                                totalCost = decimal.Parse(DetailsGrid.Rows[i].Cells[6].Text);
                            }
                            if (DetailsGrid.Rows[i].Cells[7].Text != string.Empty && DetailsGrid.Rows[i].Cells[7].Text != "" && DetailsGrid.Rows[i].Cells[7].Text != "&nbsp;")
                            {
                                why =  DetailsGrid.Rows[i].Cells[7].Text ;
                            }
                            Tbl_AdjustmentDetail AdjustmentDetail = new Tbl_AdjustmentDetail();
                            AdjustmentDetail.HeaderID = HeaderID;
                            AdjustmentDetail.Code = code;
                            AdjustmentDetail.ItemNo = itemno;
                            AdjustmentDetail.ItemDesc = itemDesc;
                            AdjustmentDetail.ItemQuantity = itemQty;
                            AdjustmentDetail.UnitCost = unitCost;
                            AdjustmentDetail.TotalCost = totalCost;
                            AdjustmentDetail.Why = why;
                            entities.Tbl_AdjustmentDetail.Add(AdjustmentDetail);
                           


                            // Stock is checked again at commit time, because inventory may have
                            // changed since the line was added. Each line must still have an
                            // inventory row in this warehouse.
                            var prodinventory = entities.ProductInventories.SingleOrDefault(item => item.ItemNo == itemno && item.WarehouseID == warehouseid);
                            if (prodinventory != null)
                            {
                                // Only QtyAdjust changes, and PhysicalAmount stays as it is. For
                                // example, PhysicalAmount 10, QtyAdjust 0 and itemQty -4 passes
                                // the check (10 - 4 = 6) and leaves QtyAdjust at -4.
                                if (prodinventory.PhysicalAmount + itemQty >= 0)
                                {
                                    prodinventory.QtyAdjust = prodinventory.QtyAdjust + itemQty;
                                 
                                }
                                else
                                {
                                    string message = "Adjustment Quantity for Item '" + code + "' is more than Physical Amount in Warehouse,Cant Make a Adjustment";
                                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('" + HttpUtility.JavaScriptStringEncode(message) + " ');", true);
                                    // Returning here skips SaveChanges, so the header, details and
                                    // earlier inventory changes in this context are not written.
                                    // The user stays on the page with the lines intact.
                                    return;
                                }
                            }
                            else
                            {
                                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Item not available in Inventory for this Warehouse ');", true);
                                return;
                            }
                        }
                        
                            // All headers, details and inventory changes are written in one
                            // SaveChanges call, inside the transaction opened above.
                            int result = entities.SaveChanges();
                            if (result >= 0)
                            {
                                transaction.Commit();
                                // The flags are set only after the commit. A failed or refused
                                // commit can be tried again without changing the warehouse.
                                HiddenAdjustmentDone.Value = "1";
                                Session["AdjustmentDone"] = "1";
                                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Adjustment Completed');", true);
                            }
                        
                    }
                    catch (FormatException ex)
                    {
                        Trace.Write("Error", "**Exception  in  btnCompleteAdjustments_Click()**", ex);
                        ErrorSignal.FromCurrentContext().Raise(ex);
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Check Values entered');", true);
                    }
                    catch (Exception ex)
                    {
                        Trace.Write("Error", "**Exception  in  btnCompleteAdjustments_Click()**", ex);
                        ErrorSignal.FromCurrentContext().Raise(ex);
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to Adjust Item');", true);
                    }
                }
            }
            
            else
            {
                // An empty grid opens no context or transaction and saves nothing.
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Add Items to Complete Adjustment');", true);
            }
        }

        /// <summary>
        /// The grid row index is used directly as the DataTable row index. This depends on the grid
        /// being bound straight from dt, with rows in the same order.
        /// </summary>
        protected void DetailsGrid_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            try
            {
                var row = DetailsGrid.Rows[e.RowIndex];

                //Remove the deleted Row from the DataTable.
                dt.Rows.RemoveAt(e.RowIndex);

                //Store the DataTable in Session
                Session["DataTable"] = dt;

                // The table is stored in Session before rebinding, so BindGrid shows the table
                // without the removed line.
                BindGrid();
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  DetailsGrid_RowDeleting()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Deleting');", true);
            }
        }
    }
   
}
