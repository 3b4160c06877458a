/*
 * Lets a signed-in user search products by code, description and status, and browse the results in
 * a sortable, pageable grid. btnSearch_Click builds a parameterized SELECT, binds ProductsGrid and
 * saves the query text in ViewState. The sorting and paging handlers rebuild the grid from that
 * saved text. As each row binds, the ratio in its LblRatio label sets the row colour, and
 * ComputeProfitOrLoss produces such a ratio from wholesale price and final cost price. Page_Load
 * sets the default status filter and the empty sort marker that GetSortDirection reads.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace PelneTo.Screens
{
    public partial class Products : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }
        
            if (!Page.IsPostBack)
            {
                // First load defaults the status filter to InUse and stores an empty sort marker,
                // so GetSortDirection never reads a missing entry.
                DDStatus.SelectedValue = "InUse";
                ViewState["SortDir"] = "";
            }
        }

        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        protected void AddNew_Click(object sender, EventArgs e)
        {
            Response.Redirect("NewEditProduct.aspx?ID=-1");
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            //Get user inputs
            string strProductCode = tb_ItemNo.Text;
            string strProductDesc = tb_ItemDesc.Text;
            string strProductStatus = "";

            // An empty status selection leaves the status unfiltered.
            if (DDStatus.SelectedValue != "")
            {
                strProductStatus = DDStatus.SelectedValue;
            }

            string SelectitemStatement = "SELECT ID, Code, Description, Measure, Weight,EstimatedMakingTime,LabourChargePerHour,EstimatedCostPrice,FinalCostPrice,WholeSalePrice,RetailPrice,ConsignmentPrice,PriceList1,PriceList2,PriceList3,AlertCount,Status,PictureName FROM Tbl_Products";
            // An always-true condition, so each optional filter below is appended with AND.
            string WhereClause = " WHERE ( ID > 0 )";

            // Removes the previous search's parameters so only this search's values are bound.
            SqlDataSource1.SelectParameters.Clear();

            //Build Query
            if (strProductCode.Length > 0)
            {
                WhereClause += " AND ( Code LIKE  @product_Code  )";
                // Code is a prefix match: AB binds "AB%", which matches AB12 but not XAB.
                SqlDataSource1.SelectParameters.Add("product_Code", strProductCode + "%");
            }

            if (strProductDesc.Length > 0)
            {
                WhereClause += " AND ( Description LIKE  @product_Description )";
                // Description is a contains match: "desk" binds "%desk%", which matches "Big desk
                // lamp".
                SqlDataSource1.SelectParameters.Add("product_Description", "%" + strProductDesc + "%");
            }

            if (strProductStatus.Length > 0)
            {
                // Status is an exact match on the selected value.
                WhereClause += " AND (Status = @product_status) ";
                SqlDataSource1.SelectParameters.Add("product_status", strProductStatus);
            }

            string TheSQLStatement = SelectitemStatement + WhereClause;

            try
            {
                //Execute SQL
                SqlDataSource1.SelectCommand = TheSQLStatement;
                ProductsGrid.DataSourceID = "SqlDataSource1";
                ProductsGrid.DataBind();

                // Saved only after DataBind returns. If the query throws, the earlier saved search
                // stays the base for sorting and paging.
                ViewState["CurrentSelectCommand"] = SelectitemStatement + WhereClause;

            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btn_Search_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Cant select Product(s)');", true);
            }
        }

        /// <summary>
        /// Returns true only when a header cell's column declares exactly this sort expression. It
        /// returns false for an empty expression or a grid that has not been bound yet.
        /// </summary>
        private static bool IsGridSortExpression(GridView grid, string sortExpression)
        {
            if (string.IsNullOrEmpty(sortExpression) || grid.HeaderRow == null)
            {
                return false;
            }
            foreach (TableCell cell in grid.HeaderRow.Cells)
            {
                DataControlFieldCell fieldCell = cell as DataControlFieldCell;
                if (fieldCell != null && fieldCell.ContainingField != null && fieldCell.ContainingField.SortExpression == sortExpression)
                {
                    return true;
                }
            }
            return false;
        }

        protected void ProductsGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                // Only a sort expression declared on a grid column reaches the ORDER BY; anything
                // else leaves the grid unchanged.
                if (!IsGridSortExpression(ProductsGrid, e.SortExpression))
                {
                    return;
                }
                // Appends the ORDER BY to the saved search so the filters are kept. The saved text
                // is left unsorted, so every sort starts from it.
                SqlDataSource1.SelectCommand = ViewState["CurrentSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetSortDirection(e.SortDirection);
                ProductsGrid.DataSourceID = "SqlDataSource1";
                ProductsGrid.DataBind();
            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  ProductsGrid_Sorting()** " + ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Sorting Products List');", true);
            }
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            Button btnEdit = (Button)sender;
            // The clicked button's NamingContainer is the GridViewRow it sits in. That row's index
            // selects the product ID from DataKeys for the edit page.
            GridViewRow row = (GridViewRow)btnEdit.NamingContainer;
            int itemID = int.Parse(ProductsGrid.DataKeys[row.RowIndex].Value.ToString());
            Response.Redirect("NewEditProduct.aspx?ID=" + itemID);
        }

        /// <summary>
        /// Ascending becomes "desc" when the last sort was "asc", so repeated clicks alternate:
        /// stored "" gives asc, then desc, then asc. The result is saved in SortDir for the next
        /// call.
        /// </summary>
        protected string GetSortDirection(SortDirection sSortDirCmd)
        {
            string sNewSortDir;
            if (sSortDirCmd == SortDirection.Ascending)
            {
                sNewSortDir = "asc"; //ascending
                if (sNewSortDir == this.ViewState["SortDir"].ToString())
                {
                    sNewSortDir = "desc";
                }
            }

            else
            {
                sNewSortDir = "desc";
            }


            this.ViewState["SortDir"] = sNewSortDir;

            return sNewSortDir;
        }

        /// <summary>
        /// Divides wholesale price by final cost price and formats the result with two decimals.
        /// For example, 46 and 20 give "2.30". A missing, DBNull, zero or negative price leaves the
        /// result "0.00". A value that does not parse as a decimal returns "" and shows an alert.
        /// </summary>
        protected string ComputeProfitOrLoss(object wholesalepriceobj, object finalcostpriceobj)
        {
            try
            {
                decimal dclWholeSalePrice = 0.0m;
                decimal dclFinalCostPrice = 0.0m;

                decimal dclLongBrkEvenRatio = 0.0m;

                // A database NULL arrives as DBNull, not null, and leaves the price at 0.
                if (wholesalepriceobj != null && wholesalepriceobj != DBNull.Value)
                {
                    dclWholeSalePrice = decimal.Parse(wholesalepriceobj.ToString());
                }

                if (finalcostpriceobj != null && finalcostpriceobj != DBNull.Value)
                {
                    dclFinalCostPrice = decimal.Parse(finalcostpriceobj.ToString());
                }

                // Requiring both prices above zero keeps the division from running with a zero
                // cost.
                if (dclWholeSalePrice > 0 && dclFinalCostPrice > 0)
                {
                    dclLongBrkEvenRatio = dclWholeSalePrice / dclFinalCostPrice;
                }

                return dclLongBrkEvenRatio.ToString("0.00");

            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  ComputeProfitOrLoss()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error:Calculating Profit or Loss');", true);
                return "";
            }
        }

        protected void ProductsGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            decimal dclbreakEvenRatio = 0.0m;

            try
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    // The ratio is read back from the row's LblRatio label text. A missing or
                    // empty label leaves it at 0, and the row keeps its default colour.
                    Label lblBreakEvenRatio = (Label)e.Row.FindControl("LblRatio");

                    if (lblBreakEvenRatio != null && lblBreakEvenRatio.Text != string.Empty)
                    {
                        dclbreakEvenRatio = decimal.Parse(lblBreakEvenRatio.Text);
                    }
                    //Loss make in Red
                    if (dclbreakEvenRatio > 0 && dclbreakEvenRatio < 2.3m)
                    {
                        e.Row.ForeColor = System.Drawing.Color.Red;
                    }
                    //Profit is remarked in green
                    else if (dclbreakEvenRatio > 2.3m)
                    {
                        e.Row.ForeColor = System.Drawing.Color.Green;
                    }
                    //Break even point is cyan
                    else if (dclbreakEvenRatio == 2.3m)
                    {
                        e.Row.ForeColor = System.Drawing.Color.Cyan;
                    }

                    // Gives each cell its column header as a tooltip. This relies on cell i lining
                    // up with column i; a mismatch throws and falls into the catch below.
                    for (int i = 0; i < e.Row.Cells.Count; i++)
                    {
                        e.Row.Cells[i].ToolTip = ProductsGrid.Columns[i].HeaderText;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  ProductsGrid_RowDataBound()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error in Row DataBound');", true);
            }
        }

        protected void ProductsGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // Restores the saved search text, which never contains an ORDER BY, so after a
                // page change the rows follow the query's unsorted order. The new page index is
                // set before DataBind so the rebind shows that page.
                SqlDataSource1.SelectCommand = ViewState["CurrentSelectCommand"].ToString();
                ProductsGrid.PageIndex = e.NewPageIndex;
                ProductsGrid.DataSourceID = "SqlDataSource1";
                ProductsGrid.DataBind();

            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  ProductsGrid_PageIndexChanging()** " + ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Products List');", true);
            }
        }

}
}
