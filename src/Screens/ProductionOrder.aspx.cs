/*
 * Code-behind for a production order screen that lets a signed-in user search production orders,
 * view an order's detail lines, release or close orders, sort and page both grids, and export the
 * detail grid to Excel. A search builds a header SELECT and its filter parameters on the header
 * SqlDataSource, and saves the SELECT text in ViewState so that later rebinds, sorting and paging
 * can reuse it. Release looks up the order's warehouse, then adds each line's ordered quantity to
 * that warehouse's in-transit stock and marks the header Released, all in one Entity Framework
 * transaction. Close updates the header directly with ADO.NET. After header binds, CanBeReleased
 * enables the Release and Close buttons in each row according to the row's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Data.Entity;

namespace PelneTo.Screens
{
    public partial class ProductionOrder : System.Web.UI.Page
    {

        /// <summary>
        /// Sends users with no CurrentUserID in session to the login page; passing true ends the
        /// response, so nothing below runs for them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
           
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }

            if (!Page.IsPostBack)
            {
                // Starting both sort states as empty strings lets the sort-direction helpers call
                // ToString on them without a null check, and makes the first ascending sort come
                // out as "asc".
                ViewState["HeaderSortDir"] = "";
                ViewState["DetailSortDir"] = "";
            }
        }
        protected void toProducts_Click(object sender, EventArgs e)
        {
            Response.Redirect("Products.aspx");
        }
        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            //collect Search Parameters

            string reqby = tb_RequestedBy.Text.ToString();
            string status = DDStatus.SelectedValue;
            int productionNo = 0;
            string pn = txtProductionOrderNumber.Text;
            // A non-numeric order number raises an alert and returns before the parameters are
            // cleared, so the grids keep their previous results.
            if (txtProductionOrderNumber.Text.Length > 0)//if invalid --- show message and do not proceed
            {
                if (int.TryParse(pn, out productionNo))
                {
                    int manorderNo = int.Parse(txtProductionOrderNumber.Text);
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter valid Production Order Number');", true);
                    return;
                }
            }

            string itemno = txtItemNo.Text.ToString();

            //Clear all Paramaters
            SQL_ProductionOrderHeader.SelectParameters.Clear();

            //DataBase CONNECTION
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = ConfigurationManager.AppSettings["myConnectionString"].ToString();
            try
            {
                // DISTINCT is needed because the join to detail lines yields one row per line, and
                // the grid should show one row per header.
                string sHeaderSelectCmd = "Select distinct  H.ID,H.OrderState, H.OrderDate, H.ReleaseDate, H.ClosedDate,H.EmployeeName, W.Location as 'WarehouseName' " +
                    "from Tbl_ProductionOrderHeader H Left Outer Join Tbl_ProductionOrderDetail D ON  H.ID = D.HeaderID Left Outer JOIN Tbl_Products P ON D.Code = P.Code Left Outer JOIN Tbl_Warehouse W ON H.WarehouseID=W.ID ";
                // The always-true base condition lets every optional filter be appended with a
                // leading AND.
                string sWhere = " Where ( H.ID > 0 ) ";
                if (pn.Length > 0)
                {
                    sWhere += " AND H.ID = @orderno";
                    SQL_ProductionOrderHeader.SelectParameters.Add("orderno", pn);
                }
                if (reqby.Length > 0)
                {
                    sWhere += " AND H.EmployeeName LIKE @RequestedBy";
                    SQL_ProductionOrderHeader.SelectParameters.Add("RequestedBy", "%" + reqby + "%");
                }
                // A status value of "0" means no status filter.
                if (status != "0")
                {
                    sWhere += " AND H.OrderState = @OrderState";
                    SQL_ProductionOrderHeader.SelectParameters.Add("OrderState", status);
                }
                // With the detail join, this filter keeps only headers that have at least one line
                // whose code contains the text.
                if (itemno != string.Empty)
                {
                    sWhere += " AND (D.Code LIKE @ItemCode)";
                    SQL_ProductionOrderHeader.SelectParameters.Add("ItemCode", "%" + itemno + "%");
                }

                // Saved without an ORDER BY so that sorting, paging and rebinds after Release or
                // Close can rebuild the grid from the same query.
                ViewState["currentHeaderSelectCommand"] = sHeaderSelectCmd + sWhere;
                //Bind Data to HeaderGridview.
                BindHeaderGrid();

                //reset data in DetailGrid

                DetailsGrid.DataSourceID = "";
                // Unbinds the detail grid so it does not keep showing the lines of an order from
                // the earlier results.
                DetailsGrid.DataBind();
            }
            catch (SqlException mySqlException)
            {
                // SQL errors and other errors are handled the same way: written to trace, raised
                // to Elmah, and reported to the user with a generic alert.
                Trace.Write("Error", "**SQLException  in  btnSearch_Click()**", mySqlException);
                Elmah.ErrorSignal.FromCurrentContext().Raise(mySqlException);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to Search.');", true);
            }
            catch (Exception myException)
            {
                Trace.Write("Error", "**Exception  in  btnSearch_Click()**", myException);
                Elmah.ErrorSignal.FromCurrentContext().Raise(myException);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to Search.');", true);
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
        }

        /// <summary>
        /// The clicked button's NamingContainer is its grid row, and the row's DataKeys entry
        /// supplies the header ID. Both grids are refreshed only when the inventory update
        /// succeeds; the alert for a failure comes from UpdateInventory itself.
        /// </summary>
        protected void btnRelease_Click(object sender, EventArgs e)
        {
            try
            {
                Button btnRelease = (Button)sender;
                GridViewRow row = (GridViewRow)btnRelease.NamingContainer;
                // GetWarehouseID returns 0 when no header row matches and -1 on an error, so the
                // check below stops on both.
                int productionheaderid = int.Parse(ProductionHeaderGrid.DataKeys[row.RowIndex].Value.ToString());
                int warehouseid = GetWarehouseID(productionheaderid);
                // Without the order's warehouse nothing is released.
                if (warehouseid <= 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to get WarehouseID.');", true);
                    return;
                }
                bool updateinventory = UpdateInventory(productionheaderid, warehouseid);

                if (updateinventory)
                {
                    BindHeaderGrid();
                    BindDetailGrid(productionheaderid.ToString());
                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Order Has Been Released');", true);

                }
            }
            catch (Exception eh)
            {
                Trace.Write("Error", "**Exception  in  btnRelease_Click()**", eh);
                Elmah.ErrorSignal.FromCurrentContext().Raise(eh);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Releasing');", true);
            }
        }

        /// <summary>
        /// Writes the detail grid's rendered HTML to the response as an .xls attachment.
        /// Response.End stops the page, so nothing else is rendered after the file.
        /// </summary>
        private void ExportToExcel()
        {
            if (DetailsGrid.Rows.Count > 0)
            {
                Response.Clear();
                Response.Buffer = true;
                Response.AddHeader("content-disposition", "attachment;filename=ProductionOrder.xls");
                Response.Charset = "";
                Response.ContentType = "application/vnd.ms-excel";
                Response.ContentEncoding = System.Text.Encoding.Unicode;
                // Writes the UTF-16 byte order mark first, matching the Unicode ContentEncoding,
                // so the reader can detect the encoding of the text that follows.
                Response.BinaryWrite(System.Text.Encoding.Unicode.GetPreamble());

                using (StringWriter sw = new StringWriter())
                {
                    HtmlTextWriter hw = new HtmlTextWriter(sw);
                    DetailsGrid.RenderControl(hw);
                    Response.Output.Write(sw.ToString());
                    Response.Flush();
                    Response.End();
                }
            }
            else
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('No Results to Export, Search for Orders and Click View, then Click Export');", true);
            }

        }

        /// <summary>
        /// Left empty so that RenderControl on DetailsGrid, used by the export, does not throw the
        /// usual error for a control rendered outside a server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }

        /// <summary>
        /// Returns the WarehouseID of the header. If several rows were read, the last one wins. It
        /// returns 0 when no row matches and -1 after any exception; a NULL WarehouseID becomes an
        /// empty string, so int.Parse throws and the result is -1.
        /// </summary>
        private int GetWarehouseID(int productionheaderid)
        {
            int WarehouseID = 0;
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = ConfigurationManager.AppSettings["myConnectionString"].ToString();
            try
            {
                SqlCommand myCommand = new SqlCommand("Select WarehouseID from Tbl_ProductionOrderHeader  WHERE ID=@ID");
                myCommand.Parameters.AddWithValue("@ID", productionheaderid);
                myCommand.Connection = myConnection;

                myConnection.Open();

                SqlDataReader myReader = myCommand.ExecuteReader();
                while (myReader.Read())
                {
                    WarehouseID = int.Parse(myReader["WarehouseID"].ToString());
                }
                return WarehouseID;
            }
            catch (SqlException mySqlException)
            {
                Trace.Write("Error", "**SQLException  in  GetWarehouseID()**", mySqlException);
                Elmah.ErrorSignal.FromCurrentContext().Raise(mySqlException);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to get WarehouseID.');", true);
                return -1;
            }
            catch (Exception myException)
            {
                Trace.Write("Error", "**Exception  in  GetWarehouseID()**", myException);
                Elmah.ErrorSignal.FromCurrentContext().Raise(myException);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to get WarehouseID.');", true);
                return -1;
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
        }

        /// <summary>
        /// Adds each detail line's QuantityOrdered to QtyInTransit of the matching inventory row in
        /// the given warehouse, then sets the header to Released with the current time. For
        /// example, lines of 5 for product A and null for product B, with A's QtyInTransit at 10,
        /// leave A at 15 and B unchanged. Lines with no inventory row in that warehouse are skipped
        /// silently. If the header is missing, the inventory changes are still committed and the
        /// method returns true. Any exception rolls back everything and returns false. The order's
        /// state is not checked here.
        /// </summary>
        private bool UpdateInventory(int headerid, int warehouse_id)
        {
            int OrderedQty = 0;
            int productid = 0;
            using (Entities1 _context = new Entities1())
            using (var dbContextTransaction = _context.Database.BeginTransaction())
            {
                try
                {
                    var productionorderdetails = _context.ProductionOrderDetails.Where(detail => detail.HeaderID == headerid).ToList();
                    foreach (var productiondetail in productionorderdetails)
                    {
                        productid = productiondetail.ItemNo;
                        if (productiondetail.QuantityOrdered != null)
                        {
                            OrderedQty = (int)productiondetail.QuantityOrdered;
                            //GET the Inventory Record for this product for the said warehouse
                            var inventory = _context.ProductInventories.FirstOrDefault(item => item.ItemNo == productid && item.WarehouseID == warehouse_id);
                            if (inventory != null)
                            {
                                inventory.QtyInTransit += OrderedQty;
                            }
                        }
                    }
                    var orderheader = _context.ProductionOrderHeaders.FirstOrDefault(header => header.ID == headerid);
                    if (orderheader != null)
                    {
                        orderheader.OrderState = "Released";
                        orderheader.ReleaseDate = DateTime.Now;
                    }
                    // SaveChanges writes all tracked changes inside the open transaction, and
                    // nothing is final until Commit.
                    _context.SaveChanges();
                    dbContextTransaction.Commit();
                    return true;
                }
                catch (Exception eh)
                {
                    dbContextTransaction.Rollback();
                    Trace.Write("Error", "**Exception  in  UpdateInventory()**", eh);
                    Elmah.ErrorSignal.FromCurrentContext().Raise(eh);
                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to update Inventory');", true);
                    return false;
                }

            }
        }


        /// <summary>
        /// Reads the state text from cell index 7, which must stay the position of the state
        /// column. Pending allows only Release, Released allows only Close, and Closed allows
        /// neither. Any other text leaves both buttons as the markup set them.
        /// </summary>
        protected void CanBeReleased()
        {
            string state;
            foreach (GridViewRow row in ProductionHeaderGrid.Rows)
            {
                state = row.Cells[7].Text.Trim();//// GET State

                if (string.Equals(state, "Pending"))
                {
                    Button btnRelease = (Button)row.FindControl("btnRelease");
                    btnRelease.Enabled = true;
                    Button btnClose = (Button)row.FindControl("btnClose");
                    btnClose.Enabled = false;
                }
                else if (string.Equals(state, "Released"))
                {
                    Button btnRelease = (Button)row.FindControl("btnRelease");
                    btnRelease.Enabled = false;
                    Button btnClose = (Button)row.FindControl("btnClose");
                    btnClose.Enabled = true;
                }
                else if (string.Equals(state, "Closed"))
                {
                    Button btnRelease = (Button)row.FindControl("btnRelease");
                    btnRelease.Enabled = false;
                    Button btnClose = (Button)row.FindControl("btnClose");
                    btnClose.Enabled = false;
                }

            }
        }

        /// <summary>
        /// Toggles on repeated clicks even while the grid keeps reporting Ascending. Starting from
        /// "", an Ascending request gives "asc", the next gives "desc" because it matches the
        /// stored value, and the next gives "asc" again. A Descending request always gives "desc".
        /// One stored value is shared by all columns of the header grid.
        /// </summary>
        private string GetHeaderSortDirection(SortDirection sSortDirCmd)
        {
            string sSortDir;
            if (sSortDirCmd == SortDirection.Ascending)
            {
                sSortDir = "asc";
                if (sSortDir == ViewState["HeaderSortDir"].ToString())
                {
                    sSortDir = "desc";
                }
            }
            else
            {
                sSortDir = "desc";
            }
            ViewState["HeaderSortDir"] = sSortDir;
            return sSortDir;
        }

        /// <summary>
        /// Same toggle as the header version, but it keeps its own stored value for the detail
        /// grid.
        /// </summary>
        private string GetDetailSortDirection(SortDirection sSortDirCmd)
        {
            string sSortDir;
            if (sSortDirCmd == SortDirection.Ascending)
            {
                sSortDir = "asc";
                if (sSortDir == ViewState["DetailSortDir"].ToString())
                {
                    sSortDir = "desc";
                }
            }
            else
            {
                sSortDir = "desc";
            }
            ViewState["DetailSortDir"] = sSortDir;
            return sSortDir;
        }

        protected void btnAddProductionOrder_Click(object sender, EventArgs e)
        {
            // An ID of -1 is passed to the add/edit page. The false argument lets the current
            // request finish its lifecycle instead of ending it.
            Response.Redirect("AddEditProductionOrder.aspx?ID=-1", false);
        }
        /// <summary>
        /// Before any search, ViewState has no saved command, so ToString throws; the catch reports
        /// that as a binding error. CanBeReleased must run after DataBind, because only then do the
        /// rows exist.
        /// </summary>
        private void BindHeaderGrid()
        {

            try
            {
                SQL_ProductionOrderHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();
                ProductionHeaderGrid.DataSourceID = "SQL_ProductionOrderHeader";
                ProductionHeaderGrid.DataBind();
                CanBeReleased();
            }
            catch (Exception myException)
            {
                Trace.Write("Error", "**Exception  in  BindHeaderGrid()**", myException);
                Elmah.ErrorSignal.FromCurrentContext().Raise(myException);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Binding DataGrid.');", true);
            }


        }

        /// <summary>
        /// Sets the order to Closed with today's date as a short date string, so the time of day is
        /// dropped. The header grid is rebound afterwards whether or not the update worked, which
        /// refreshes the button states.
        /// </summary>
        protected void btnClose_Click(object sender, EventArgs e)
        {
            Button btnClose = (Button)sender;
            GridViewRow row = (GridViewRow)btnClose.NamingContainer;
            int productionheaderid = int.Parse(ProductionHeaderGrid.DataKeys[row.RowIndex].Value.ToString());

            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = ConfigurationManager.AppSettings["myConnectionString"].ToString();
            try
            {
                SqlCommand myCommand = new SqlCommand("UPDATE Tbl_ProductionOrderHeader SET OrderState=@OrderState,ClosedDate=@ClosedDate WHERE ID=@ID");
                myCommand.Parameters.AddWithValue("@OrderState", "Closed");
                myCommand.Parameters.AddWithValue("@ClosedDate", System.DateTime.Now.ToShortDateString());
                myCommand.Parameters.AddWithValue("@ID", productionheaderid);
                myCommand.Connection = myConnection;

                myConnection.Open();

                myCommand.ExecuteNonQuery();
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Order Closed');", true);
            }
            catch (SqlException mySqlException)
            {
                Trace.Write("Error", "**SQLException  in  btnClose_Click()**", mySqlException);
                Elmah.ErrorSignal.FromCurrentContext().Raise(mySqlException);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to Close.');", true);
            }
            catch (Exception myException)
            {
                Trace.Write("Error", "**Exception  in  btnClose_Click()**", myException);
                Elmah.ErrorSignal.FromCurrentContext().Raise(myException);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to Close.');", true);
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }

            BindHeaderGrid();
        }
        protected void ProductionHeaderGrid_Sorting1(object sender, GridViewSortEventArgs e)
        {
            // Only letters, digits, underscores and dots are accepted, because the sort expression
            // is concatenated into the SQL text. Any other expression is ignored.
            if (!System.Text.RegularExpressions.Regex.IsMatch(e.SortExpression ?? "", @"^[A-Za-z0-9_\.]+$"))
            {
                return;
            }
            SQL_ProductionOrderHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetHeaderSortDirection(e.SortDirection);

            BindHeaderGrid();
        }
        protected void ProductionHeaderGrid_DataBound(object sender, EventArgs e)
        {
            // Paging and sorting rebind the grid after their handlers, and on Mono the rows are in
            // Rows only once binding ends, so the button states are set again here.
            CanBeReleased();
        }
        protected void ProductionHeaderGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Runs during each row's binding over the rows added so far; the DataBound handler
            // runs it again once all rows exist.
            CanBeReleased();
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Gives each cell the header text of the column at the same index, which assumes
                // each row has no more cells than the grid's declared Columns.
                e.Row.Cells[i].ToolTip = this.ProductionHeaderGrid.Columns[i].HeaderText;
            }

        }

        protected void btnViewCustomerOrders_Click(object sender, EventArgs e)
        {
            Response.Redirect("CustomerOrders.aspx");
        }

        protected void btnViewOrderDetails_Click(object sender, EventArgs e)
        {
            Button btnViewOrderDetails = (Button)sender;
            GridViewRow row = (GridViewRow)btnViewOrderDetails.NamingContainer;


            // The row's data key is the header ID, which is passed on as a string.
            string header_id = ProductionHeaderGrid.DataKeys[row.RowIndex].Value.ToString();


            BindDetailGrid(header_id);


        }

        private void BindDetailGrid(string header_id)
        {
            // Clearing the parameters first keeps repeated views from adding a second ID
            // parameter.
            SQL_ProductionOrderDetail.SelectParameters.Clear();
            string cmd = "SELECT DetailID,Code,Description,Measure,Notes,QuantityOrdered,CustomerOrderID FROM Tbl_ProductionOrderDetail WHERE HeaderID=@ID";
            SQL_ProductionOrderDetail.SelectParameters.Add("ID", header_id);
            SQL_ProductionOrderDetail.SelectCommand = cmd;
            // Saved so the detail sort handler can add ORDER BY to the same query.
            ViewState["currentDetailSelectCommand"] = cmd;
            DetailsGrid.DataSourceID = "SQL_ProductionOrderDetail";
            // The caption is HTML text, so the bold tags display as formatting.
            DetailsGrid.Caption = " <b> Production Order Number  " + header_id + " </b>  ";
            DetailsGrid.DataBind();
        }


        protected void DetailsGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(e.SortExpression ?? "", @"^[A-Za-z0-9_\.]+$"))
            {
                return;
            }
            SQL_ProductionOrderDetail.SelectCommand = ViewState["currentDetailSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetDetailSortDirection(e.SortDirection);
            DetailsGrid.DataSourceID = "SQL_ProductionOrderDetail";
            DetailsGrid.DataBind();
            // Restores the header data source's command when it is empty on this postback, so the
            // header grid still has a query to run.
            if (SQL_ProductionOrderHeader.SelectCommand == "")
            {
                SQL_ProductionOrderHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();
            }

        }

        protected void DetailsGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Same column-to-cell tooltip mapping as the header grid, and it relies on the
                // same count rule.
                e.Row.Cells[i].ToolTip = this.DetailsGrid.Columns[i].HeaderText;
            }

        }

        protected void btnExportToExcel_Click(object sender, EventArgs e)
        {
            ExportToExcel();
        }

        protected void btnMakeProductionOrderBasedOnCustomerOrders_Click(object sender, EventArgs e)
        {
            Response.Redirect("ProductionOrderBasedOnCustomerOrder.aspx");
        }

        protected void ProductionHeaderGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try {
            // Reloads the saved search query before changing the page, so the new page comes from
            // the same filtered results; CanBeReleased then runs through the DataBound handler.
            SQL_ProductionOrderHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();
            ProductionHeaderGrid.PageIndex = e.NewPageIndex;
            ProductionHeaderGrid.DataSourceID = "SQL_ProductionOrderHeader";
            ProductionHeaderGrid.DataBind();
            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  ProductionHeaderGrid_PageIndexChanging()** " + ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Paging Production Headers List');", true);
            }
        }

        protected void btnListOfProductionEntries_Click(object sender, EventArgs e)
        {
            Response.Redirect("ProductionEntries.aspx");
        }
    }
}
