/*
 * Shows a signed-in customer their own past orders in two linked grids: a header grid of orders,
 * and a detail grid of the lines of whichever order is selected. Page_Load sends visitors missing
 * either session key back to the price list and binds the header grid on the first request. Each
 * grid's SELECT text is kept in ViewState, so later sort and page postbacks rebuild the query from
 * it. Two more ViewState keys track each grid's last sort direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;


namespace PelneTo.Screens
{
    public partial class CustomerOrderHistory : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //Check if the customer is logged in , if not redirect him back to the product list page, where he has to log in.  
            if (Session["CurrentCustomer"] == null || Session["CustomerID"] == null)
            {
                // Passing true ends the request at the redirect, so nothing below runs for a
                // visitor missing either session key.
                Response.Redirect("CustomerPriceList.aspx", true);                
            }

            if (!this.IsPostBack)
            {
                // Both direction keys start as empty strings, so the direction helpers never call
                // ToString on null. An empty value never equals "asc", so the first ascending sort
                // stays ascending.
                ViewState["HeaderSortDir"] = "";
                ViewState["DetailSortDir"] = "";

                LoadCustomerOrderHeaderGrid();
            }

        }


        private void LoadCustomerOrderHeaderGrid()
        {
            try
            {
                if (Session["CustomerID"] != null)
                {
                    // The customer ID comes from the session, not from the request, so only orders
                    // recorded under it are listed. It is passed as the @id parameter rather than
                    // joined into the SQL text.
                    string customerid = Session["CustomerID"].ToString();

                    string p_headercmd = "Select CustomerOrderHeaderID,OrderDate from Tbl_CustomerOrderHeader where CustomerID=@id";

                    SQL_OrderHeader.SelectParameters.Clear();
                    SQL_OrderHeader.SelectParameters.Add("id", customerid);
                    SQL_OrderHeader.SelectCommand = p_headercmd;


                    OrderHeadersGrid.DataSourceID = "SQL_OrderHeader";
                    OrderHeadersGrid.Caption = "<b>Previous Orders</b>";
                    OrderHeadersGrid.DataBind();

                    // The sorting and paging handlers start from this stored text; without it
                    // those postbacks would have no query to rebuild.
                    ViewState["currentHeaderSelectCommand"] = p_headercmd;

                    // Unbinding the detail grid leaves it empty until an order is picked, so it
                    // never shows lines from an earlier selection.
                    OrderDetailGrid.DataSourceID = "";
                    OrderDetailGrid.DataBind();
                    OrderDetailGrid.Caption = "";
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  LoadCustomerOrderHeaderGrid()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                // Failures are written to trace, raised to Elmah and shown to the user as a
                // browser alert instead of an error page.
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Get Order Detail');", true);
            }
        }

        protected void OrderHeadersGrid_SelectedIndexChanged(object sender, EventArgs e)
        {
            //then show the DetailGrid for the selected header
            try
            {
                // Parameters are cleared first so only one headerid parameter is present, however
                // many orders have been selected before.
                SQL_OrderDetail.SelectParameters.Clear();

                // The caption's date is the third cell of the selected row as rendered text, so it
                // depends on the header grid's column order. The order ID comes from the row's
                // data key instead.
                string p_orderdate = OrderHeadersGrid.SelectedRow.Cells[2].Text;
                string p_headerid = OrderHeadersGrid.SelectedDataKey.Value.ToString();

                string p_detailcmd = "Select CustomerOrderDetailID,Code,Description,Measure,Notes,QuantityOrdered,UnitPrice,TotalPrice from Tbl_CustomerOrderDetail where HeaderID=@headerid";

                SQL_OrderDetail.SelectCommand = p_detailcmd;
                SQL_OrderDetail.SelectParameters.Add("headerid", p_headerid);   
                                                
                ViewState["currentDetailSelectCommand"] = p_detailcmd;

                OrderDetailGrid.DataSourceID = "SQL_OrderDetail";
                OrderDetailGrid.Caption = " <b>Order Number: " + p_headerid + "&nbsp;&nbsp;&nbsp;Order Date: " + p_orderdate + " </b>  ";
                OrderDetailGrid.DataBind();
                

            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  OrderHeadersGrid_SelectedIndexChanged()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Get Order Detail');", true);
            }
        }


        //view order History page sorting 

        protected void OrderHeadersGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            // A sort expression that matches none of the grid's columns is ignored, and the grid
            // keeps its current order.
            if (!IsSortableColumn(OrderHeadersGrid, e.SortExpression))
                return;

            // Because the expression passed IsSortableColumn, it can be appended to ORDER BY. For
            // example, a column whose SortExpression is OrderDate gives the stored SELECT plus "
            // ORDER BY OrderDate asc".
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
            // Returns true only on an exact, case-sensitive match with some column's
            // SortExpression; a null or empty expression never matches.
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

            // Repeated ascending requests alternate: starting from "", they yield asc, desc, asc.
            // A descending request always yields desc. One value is stored per grid, not per
            // column, so a new column clicked right after an asc sort opens in desc.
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

            // Same toggle as GetHeaderSortDirection, under its own key, so sorting one grid
            // doesn't change the other grid's next direction.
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
                // Every cell, header and footer rows included, gets its column's header text as a
                // tooltip. This relies on cells lining up one-to-one with the declared Columns.
                e.Row.Cells[i].ToolTip = this.OrderDetailGrid.Columns[i].HeaderText;
            }
            

        }
        protected void OrderHeadersGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].ToolTip = this.OrderHeadersGrid.Columns[i].HeaderText;
            }

        }

        protected void btnToProductsList_Click(object sender, EventArgs e)
        {
            Response.Redirect("CustomerPriceList.aspx", false);

        }
        protected void LogOut_Click(object sender, EventArgs e)
        {
            // Clearing the session removes both keys Page_Load checks, so coming back to this page
            // redirects again.
            Session.Clear();

            Response.Redirect("CustomerPriceList.aspx");
        }


        protected void OrderHeadersGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The stored query has no ORDER BY, so a page change reloads the orders without
                // the last sort applied.
                SQL_OrderHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();

                //Set the PageIndex property to the page clicked.

                OrderHeadersGrid.PageIndex = e.NewPageIndex;
                OrderHeadersGrid.DataSourceID = "SQL_OrderHeader";
                OrderHeadersGrid.DataBind();

            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  ProductsGrid_PageIndexChanging()** " + ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Paging Products List');", true);

            }
        }
    }
}
