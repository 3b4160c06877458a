/*
 * Searches orders across all customers for a user signed in under CurrentUserID and shows them in
 * two linked grids. btnSearch_Click turns the filled-in fields into AND clauses and parameters on
 * the header query, binds it and stores the finished SELECT in ViewState for sorting and paging to
 * reuse. Selecting a header row binds the detail grid to that order's lines and writes quantity
 * and price totals into its footer. The detail grid can then be downloaded as an HTML table sent
 * with an Excel content type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Security;


namespace PelneTo.Screens
{
    public partial class CustomerOrders : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["CurrentUserID"] == null)
            {
                 // Visitors without CurrentUserID go to the login page, and the request ends
                 // there.
                 Response.Redirect("Login.aspx", true);
            }
            if (!this.Page.IsPostBack)
            {

                // Both keys start empty so the direction helpers never call ToString on null. The
                // header grid stays unbound until the first search.
                ViewState["HeaderSortDir"] = "";
                ViewState["DetailSortDir"] = "";
 
            }

        }
        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        protected void dd_Customer_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Zero means no order-number filter; only a parsed number above zero adds one.
            int p_OrderID = 0;
            string p_Customer = dd_Customer.SelectedValue;
            string p_OrderDateStart =  txtOrderDateStart.Text;
            string p_OrderDateEnd = txtOrderDateEnd.Text;
            string p_Code = txtCode.Text;
            string p_Description = txtDescription.Text;
            string p_OrderStatus = DDStatus.SelectedValue;            
            int intresult = 0;

            try
            {
                //added distinct so orders are not repeated if there are 2 or more items in it from the same 
                string p_headercmd = "SELECT DISTINCT H.CustomerOrderHeaderID,Tbl_Customers.FirstName + ' ' + Tbl_Customers.LastName as 'Customer',H.OrderDate FROM Tbl_Customers,Tbl_CustomerOrderHeader H LEFT JOIN Tbl_CustomerOrderDetail D ON  H.CustomerOrderHeaderID = D.HeaderID LEFT JOIN Tbl_Products P ON D.Code = P.Code where H.CustomerID=Tbl_Customers.ID";
       
                // The base query already has a WHERE that joins orders to customers, so every
                // filter appended here starts with AND. Detail lines are left-joined so the code,
                // description and status filters can test them. That yields one row per line, and
                // DISTINCT folds those back to one row per order.
                string p_indvwherecmd = "";

                // Parameters from the last search are dropped so that only those matching this
                // search's clauses remain.
                SQL_OrderHeader.SelectParameters.Clear();

                if (txtOrderID.Text.Length > 0)
                {
                    // A non-numeric order number stops the search with an alert, leaving the grid
                    // and the stored query as they were.
                    if (int.TryParse(txtOrderID.Text, out intresult))
                        p_OrderID = int.Parse(txtOrderID.Text);
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter valid Order Number');", true);
                        return;
                    }

                }
                // A selected value of "0" adds no customer filter.
                if (p_Customer !="0")
                {
                    p_indvwherecmd += " AND (H.CustomerID=@CustomerID)";
                    SQL_OrderHeader.SelectParameters.Add("CustomerID", p_Customer);
                }
                if (p_OrderID > 0)
                {
                    p_indvwherecmd += " and (H.CustomerOrderHeaderID=@CustomerOrderHeaderID)";
                    SQL_OrderHeader.SelectParameters.Add("CustomerOrderHeaderID", p_OrderID.ToString());
                }

                // Dates stay as typed text and are compared by the database. The end bound gets "
                // 23:59:59.997" appended, so orders placed at any time on the end day still match,
                // not just those at its midnight.
                if (p_OrderDateStart.Length > 0 && p_OrderDateEnd.Length > 0)
                {
                    p_indvwherecmd += " and (H.OrderDate >= @orderdatestart and H.OrderDate <= @orderdateend)";
                    SQL_OrderHeader.SelectParameters.Add("orderdatestart", p_OrderDateStart);
                    SQL_OrderHeader.SelectParameters.Add("orderdateend",p_OrderDateEnd + " 23:59:59.997");
                    
                }
                else if (p_OrderDateStart.Length > 0)
                {
                    p_indvwherecmd += " and (H.OrderDate >= @orderdatestart)";
                    SQL_OrderHeader.SelectParameters.Add("orderdatestart", p_OrderDateStart);  
                    
                }
                else if (p_OrderDateEnd.Length > 0)
                {

                    p_indvwherecmd += " and (H.OrderDate <= @orderdateend)";
                    SQL_OrderHeader.SelectParameters.Add("orderdateend",p_OrderDateEnd + " 23:59:59.997");
                    
                }              
                              
                if (p_Code.Length > 0)
                {
                    // The code is matched as a substring: typing AB tests LIKE '%AB%'. The user's
                    // text goes in as a parameter, and only the wildcards are joined in the SQL.
                    p_indvwherecmd += " and (D.Code like '%' + @Code + '%')";
                    SQL_OrderHeader.SelectParameters.Add("Code", p_Code);                    
                }
                if (p_Description.Length > 0)
                {
                    p_indvwherecmd += " and (D.Description like '%' +  @Description + '%')";
                    SQL_OrderHeader.SelectParameters.Add("Description", p_Description);              
                }
                // Status "0" means any status. Otherwise the order must have at least one line
                // with that ProductionOrderStatus.
                if (p_OrderStatus !="0")
                {
                    p_indvwherecmd += " and (D.ProductionOrderStatus = @orderstatus)";
                    SQL_OrderHeader.SelectParameters.Add("orderstatus", p_OrderStatus);    
                }       
               
                SQL_OrderHeader.SelectCommand = p_headercmd + p_indvwherecmd;

               OrderHeadersGrid.DataSourceID = "SQL_OrderHeader";
                OrderHeadersGrid.DataBind();

                // Stored after binding, so sort and page postbacks rebuild this exact filtered
                // query.
                ViewState["currentHeaderSelectCommand"] = p_headercmd + p_indvwherecmd;

                txtOrderID.Text = "";
                dd_Customer.SelectedValue = "0";
                txtOrderDateStart.Text = "";
                txtOrderDateEnd.Text = "";
                txtCode.Text = "";
                txtDescription.Text = "";

               
                // The detail grid is emptied because the header list it belonged to has been
                // replaced.
                OrderDetailGrid.DataSourceID = "";
                OrderDetailGrid.DataBind();

            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btnSearch_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Get Order Details');", true);
            }
        }

        protected void OrderHeadersGrid_SelectedIndexChanged(object sender, EventArgs e)
        {
           decimal p_total = 0.0M;
           int p_sum = 0;

            //then show the DetailGrid for the selected header
            SQL_OrderDetail.SelectParameters.Clear();

            // Customer name and date are the third and fourth cells of the selected row as
            // rendered text, so they depend on the header grid's column order.
            string p_customername = OrderHeadersGrid.SelectedRow.Cells[2].Text;
            string p_orderdate = OrderHeadersGrid.SelectedRow.Cells[3].Text;
            string p_headerid = OrderHeadersGrid.SelectedDataKey.Value.ToString();

            string p_detailcmd = "Select D.CustomerOrderDetailID,D.ItemNo,D.Code,D.Description,D.Measure,D.Notes,D.QuantityOrdered,D.UnitPrice,D.TotalPrice,D.ProductionOrderStatus from Tbl_CustomerOrderDetail D where HeaderID=@headerid ";

            SQL_OrderDetail.SelectCommand = p_detailcmd;
            SQL_OrderDetail.SelectParameters.Add("headerid", p_headerid);

            ViewState["currentDetailSelectCommand"] = p_detailcmd;


            OrderDetailGrid.DataSourceID = "SQL_OrderDetail";
            
            OrderDetailGrid.Caption = " <b>Order Number: " + p_headerid + "&nbsp;&nbsp;&nbsp;Customer: " + p_customername + "&nbsp;&nbsp;&nbsp;Order Date: " + p_orderdate + " </b>  ";
            OrderDetailGrid.DataBind();

            // Totals are read back from the rendered rows: cell 7 is summed as a decimal and cell
            // 5 as an integer. With lines showing 2 and 3 in cell 5 and 10.50 and 4.00 in cell 7,
            // the footer shows 5 and $14.50. Rows holds only the current page's rows.
            if (OrderDetailGrid.Rows.Count > 0)
            {

                for (int i = 0; i < OrderDetailGrid.Rows.Count; i++)
                {
                    if (OrderDetailGrid.Rows[i].Cells[7].Text != String.Empty)
                        p_total += decimal.Parse(OrderDetailGrid.Rows[i].Cells[7].Text);

                    if (OrderDetailGrid.Rows[i].Cells[5].Text != string.Empty)
                      p_sum += int.Parse(OrderDetailGrid.Rows[i].Cells[5].Text);

                }
                
                // The footer is written after DataBind, since binding rebuilds the footer row.
                OrderDetailGrid.FooterRow.Cells[5].Text = p_sum.ToString();
                OrderDetailGrid.FooterRow.Cells[7].Text = "$" + p_total.ToString();

            }


        }


        //view order History page sorting 

        protected void OrderHeadersGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (!IsSortableColumn(OrderHeadersGrid, e.SortExpression))
                return;

            SQL_OrderHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + this.GetHeaderSortDirection(e.SortDirection);
            OrderHeadersGrid.DataSourceID = "SQL_OrderHeader";
            OrderHeadersGrid.DataBind();
        }

        protected void OrderDetailGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (!IsSortableColumn(OrderDetailGrid, e.SortExpression))
                return;

            SQL_OrderDetail.SelectCommand = ViewState["currentDetailSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + this.GetDetailSortDirection(e.SortDirection);
            OrderDetailGrid.DataSourceID = "SQL_OrderDetail";
            OrderDetailGrid.DataBind();
        }


        //private functions
        private bool IsSortableColumn(GridView grid, string sortExpression)
        {
            // Only an exact match with a declared column's SortExpression counts, so no other text
            // reaches an ORDER BY clause.
            if (string.IsNullOrEmpty(sortExpression))
                return false;

            foreach (DataControlField column in grid.Columns)
            {
                if (column.SortExpression == sortExpression)
                    return true;
            }
            return false;
        }

        private string GetHeaderSortDirection(SortDirection sSortDirCmd)
        {
            string p_newSortDirection;

            // Repeated ascending requests alternate asc, desc, asc from the initial empty value,
            // and a descending request is always desc. One value is kept per grid, whichever
            // column was clicked.
            if (sSortDirCmd == SortDirection.Ascending)
            {
                p_newSortDirection = "asc";

                if (p_newSortDirection == ViewState["HeaderSortDir"].ToString())
                    p_newSortDirection = "desc";
            }
            else
                p_newSortDirection = "desc";

            ViewState["HeaderSortDir"] = p_newSortDirection;
            return p_newSortDirection;
        }

        private string GetDetailSortDirection(SortDirection sSortDirCmd)
        {
            string p_newSortDirection;

            if (sSortDirCmd == SortDirection.Ascending)
            {
                p_newSortDirection = "asc";

                if (p_newSortDirection == ViewState["DetailSortDir"].ToString())
                    p_newSortDirection = "desc";
            }
            else
                p_newSortDirection = "desc";

            ViewState["DetailSortDir"] = p_newSortDirection;
            return p_newSortDirection;
        }

        protected void OrderDetailGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Every cell, header and footer included, gets its column's header text as a
                // tooltip. This relies on cells lining up one-to-one with Columns.
                e.Row.Cells[i].ToolTip = this.OrderDetailGrid.Columns[i].HeaderText;
            }

            // Only data rows carry a status value; header and footer rows skip the replacement.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                
                // Cell 8 shows the line status. A rendered True/False is replaced with Yes/No,
                // and other values, such as NotOrderedYet, are left as they are.
                string tovalidate = e.Row.Cells[8].Text;
                if (tovalidate == "False")  
                  {
                      e.Row.Cells[8].Text = "No";
                  }
                else if (tovalidate == "True") 
                { 
                    e.Row.Cells[8].Text = "Yes"; 
                }
                
            }

        }
        protected void OrderHeadersGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].ToolTip = this.OrderHeadersGrid.Columns[i].HeaderText;
            }

        }

        protected void btnExportToExcel_Click(object sender, EventArgs e)
        {
            ExportToExcel();
        }
        private void ExportToExcel()
        {
            try
            {
                // Export runs only when the detail grid has rows on this postback; otherwise an
                // alert tells the user to search and pick an order first.
                if (OrderDetailGrid.Rows.Count > 0)
                {

                    // Buffered page output is discarded so that the download holds only the grid's
                    // markup.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.AddHeader("content-disposition", "attachment;filename=CustomerOrder.xls");
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.ms-excel";
                    Response.ContentEncoding = System.Text.Encoding.Unicode;

                    // The response is UTF-16, and its byte-order mark goes out first so the
                    // spreadsheet program can detect that encoding.
                    Response.BinaryWrite(System.Text.Encoding.Unicode.GetPreamble());
                    using (System.IO.StringWriter sw = new System.IO.StringWriter())
                    {
                        HtmlTextWriter hw = new HtmlTextWriter(sw);

                        // RenderControl writes the grid as an HTML table. The file is that HTML
                        // under an .xls name and content type, not a native workbook.
                        this.OrderDetailGrid.RenderControl(hw);

                        Response.Output.Write(sw.ToString());
                        Response.Flush();
                        // Response.End stops the page here, so the normal page markup never
                        // follows the grid in the download.
                        Response.End();

                    }

                }
                else {  ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('No Results to Export, Search for Orders and Select to Export');", true); 
                
                 }
            
            
            
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Response.End ends the request this way after a good export: no error to report.
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  ExportToExcel()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Exporting');", true);
                

            }
        }
        /// <summary>
        /// This empty override turns off the page's check that a rendered control sits inside a
        /// server form. Without it, RenderControl on the grid in ExportToExcel would throw.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            /* Verifies that the control is rendered */
        }

        /// <summary>
        /// Empties the detail grid. No dropdown on this page is wired to it.
        /// </summary>
        protected void DDWarehouse_SelectedIndexChanged(object sender, EventArgs e)
        {
            OrderDetailGrid.DataSourceID = "";
            OrderDetailGrid.DataBind();
        }




        protected void OrderHeadersGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The stored search text has no ORDER BY, so a page change drops any sort applied
                // since the search.
                SQL_OrderHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();

                //Set the PageIndex property to the page clicked.

                OrderHeadersGrid.PageIndex = e.NewPageIndex;
                OrderHeadersGrid.DataSourceID = "SQL_OrderHeader";
                OrderHeadersGrid.DataBind();

            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  OrderHeadersGrid_PageIndexChanging()** " + ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Paging Customer Orders List');", true);

            }

        }
    }
}
