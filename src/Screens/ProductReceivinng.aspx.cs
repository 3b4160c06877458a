/*
 * Lets a signed-in user search goods-receiving headers and drill from a selected header to its
 * detail lines, with one SqlDataSource-bound grid for each. btn_Search_Click builds a
 * parameterized header query from the filter inputs, and selecting a header row builds a detail
 * query for that header's ID. Each built SELECT is saved in ViewState so that Page_Load, row
 * commands and both sorting handlers can restore it on later postbacks. Sorting appends an ORDER
 * BY to the saved text. Each grid's sort direction is kept under its own ViewState key, which
 * Page_Load sets to empty on first load and the direction helpers read.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace PelneTo.Screens
{
    public partial class ProductReceivinng : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A session without a current user is sent to the login page, and the true argument
            // ends the response, so no handler below runs for it.
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }

            // On postback the query last built by a search or header selection is read back from
            // ViewState, so a grid that rebinds during this request queries the same filtered
            // rows.
            if (this.Page.IsPostBack)
            {
                if (SQL_ReceivingHeader.SelectCommand != "")
                {
                    SQL_ReceivingHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
                }
                else
                {
                    // With an empty command, the grid is only re-attached to its data source by
                    // ID.
                    ReceivingHeaderGrid.DataSourceID = "SQL_ReceivingHeader";
                }

                if (SQL_ReceivingDetail.SelectCommand != "")
                {
                    SQL_ReceivingDetail.SelectCommand = this.ViewState["currentDetailSelectCommand"].ToString();
                }
                else
                {
                    ReceivingDetailGrid.DataSourceID = "SQL_ReceivingDetail";
                }
            }
            else
            {
                // First load stores empty sort markers, so the first ascending sort of either grid
                // gives "asc" instead of reading a missing ViewState entry.
                this.ViewState["HeaderSortDir"] = "";
                this.ViewState["DetailSortDir"] = "";
            }
        }

        protected void toInventory_Click(object sender, EventArgs e)
        {
            Response.Redirect("Inventory.aspx");
        }
        protected void ReceivingHeaderGrid_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridViewRow row = ReceivingHeaderGrid.SelectedRow;
            // DataKeys holds each row's header ID. Parsing it to int means only a number is
            // concatenated into the detail query below.
            int Header_ID = int.Parse(ReceivingHeaderGrid.DataKeys[row.RowIndex].Value.ToString());

            string SelectDetail = "SELECT  D.ProductionOrderNumber,D.Code, D.ItemDesc, D.Quantity, D.UnitCost, D.TotalCost,D.Comments FROM Tbl_ReceivingDetail D WHERE HeaderID=" + Header_ID;

            SQL_ReceivingDetail.SelectCommand = SelectDetail;
            // Saved so Page_Load and ReceivingDetailGrid_Sorting can rebuild this detail query on
            // later postbacks.
            ViewState["currentDetailSelectCommand"] = SelectDetail;

            ReceivingDetailGrid.DataSourceID = "SQL_ReceivingDetail";
            ReceivingDetailGrid.Caption = "<b> Receive Detail for Header Number " + Header_ID + "</b>";
            ReceivingDetailGrid.DataBind();
        }
        protected void btn_Receive_Click(object sender, EventArgs e)
        {
            Response.Redirect("AddEditReceiving.aspx?ID=-1");
        }
        protected void btn_Search_Click(object sender, EventArgs e)
        {
            try
            {
                string ProductionOrderNumber = tb_ID.Text.ToString();
                string strWarehouseID = dd_Warehouse.SelectedValue;
                string Employee = ddEmployee.SelectedItem.Value; 
                string comment = txtComment.Text.ToString();
                string itemCode = txtItemCode.Text.ToString();
                string itemDesc = txtItemDesc.Text.ToString();
                string startDate = tb_ReceivedByDateStart.Text.ToString();
                string endDate = tb_ReceivedByDateEnd.Text.ToString();
                // The LEFT JOIN brings in detail rows so the detail filters can match, and it can
                // repeat a header once per detail line. DISTINCT folds those repeats back into one
                // row per header. The text ends inside a WHERE, so every condition after it is
                // appended with AND.
                string SelectitemStatement = "SELECT DISTINCT H.ID, H.ReceiveDate, Tbl_Warehouse.Location, Tbl_Employees.FirstName + ' ' + Tbl_Employees.LastName as 'Name' FROM Tbl_Warehouse,Tbl_Employees,Tbl_ReceivingHeader H LEFT JOIN Tbl_ReceivingDetail D ON H.ID=D.HeaderID where Tbl_Warehouse.ID=H.WarehouseID and Tbl_Employees.ID=H.EmployeeID ";
                // An always-true condition starts the clause with AND, so each optional filter
                // below can be concatenated the same way.
                string WhereClause = " And (H.ID > 0)";

                // Clears the previous search's parameters so only this search's values are bound
                // to the new command.
                SQL_ReceivingHeader.SelectParameters.Clear();

                if (ProductionOrderNumber.Length > 0)
                {
                    WhereClause += " AND (D.ProductionOrderNumber = @ID )";
                    SQL_ReceivingHeader.SelectParameters.Add("ID", ProductionOrderNumber);
                }
                if (strWarehouseID != string.Empty)
                {
                    WhereClause += "AND (H.WarehouseID=@WarehouseID)";
                    SQL_ReceivingHeader.SelectParameters.Add("WarehouseID", strWarehouseID);
                }
                if (Employee.Length > 0)
                {
                    WhereClause += " AND ( H.EmployeeID = @RequestedBy)";
                    SQL_ReceivingHeader.SelectParameters.Add("RequestedBy", Employee);
                }
                if (comment.Length > 0)
                {
                    // The comment, item code and item description filters are prefix matches.
                    // Typing AB binds "AB%", which matches AB12 but not XAB.
                    WhereClause += " AND ( D.Comments like @comments)";
                    SQL_ReceivingHeader.SelectParameters.Add("comments", comment + "%");
                }
                if (itemCode.Length > 0)
                {
                    WhereClause += " AND ( D.Code like @ItemNo)";
                    SQL_ReceivingHeader.SelectParameters.Add("ItemNo", itemCode + "%");
                }
                if (itemDesc.Length > 0)
                {
                    WhereClause += " AND ( D.ItemDesc like @ItemDesc)";
                    SQL_ReceivingHeader.SelectParameters.Add("ItemDesc", itemDesc + "%");
                }
                // With both dates the filter is an inclusive BETWEEN range, with only a start date
                // it is on-or-after, and with only an end date it is on-or-before. The two
                // single-date branches share the name RequestedDate because only one of them can
                // run. When both dates are empty, no date filter is added.
                if (startDate.Length > 0 && endDate.Length > 0)
                {
                    WhereClause += "AND (  H.ReceiveDate BETWEEN @Start AND @End )";
                    SQL_ReceivingHeader.SelectParameters.Add("Start", startDate);
                    SQL_ReceivingHeader.SelectParameters.Add("End", endDate);
                }
                else if (startDate.Length > 0 && endDate == string.Empty)
                {
                    WhereClause += "AND H.ReceiveDate >= @RequestedDate";
                    SQL_ReceivingHeader.SelectParameters.Add("RequestedDate", startDate);
                }
                else if (startDate == string.Empty && endDate.Length > 0)
                {
                    WhereClause += "AND H.ReceiveDate <= @RequestedDate";
                    SQL_ReceivingHeader.SelectParameters.Add("RequestedDate", endDate);

                }

                //Execute SQL
                SQL_ReceivingHeader.SelectCommand = SelectitemStatement + WhereClause;
                // Saved for Page_Load, RowCommand and both sorting handlers, which rebuild the
                // header query from this text.
                ViewState["currentHeaderSelectCommand"] = SelectitemStatement + WhereClause;

                ReceivingHeaderGrid.DataSourceID = "SQL_ReceivingHeader";
                ReceivingHeaderGrid.DataBind();

                // Inputs are reset only after the grid has bound. Setting SelectedValue to ""
                // needs each dropdown to have an item with an empty value; otherwise the exception
                // goes to the catch below.
                tb_ID.Text = string.Empty;
                ddEmployee.SelectedValue = "";
                txtComment.Text = string.Empty;
                txtItemCode.Text = string.Empty;
                txtItemDesc.Text = string.Empty;
                tb_ReceivedByDateStart.Text = string.Empty;
                tb_ReceivedByDateEnd.Text = string.Empty;
                dd_Warehouse.SelectedValue = "";
                // The detail caption names a header from before this search, so it is blanked.
                ReceivingDetailGrid.Caption = "";
            }
            catch (Exception ex)
            {
                // A failure is written to trace, signalled to ELMAH and shown to the user only as
                // a generic alert.
                Trace.Write("Error", "**Exception  in  btn_Search_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Searching');", true);
            }
        }
        /// <summary>
        /// Turns the grid's requested direction into SQL text and remembers it. Ascending becomes
        /// "desc" when the previous sort was "asc", so repeated clicks alternate: stored "" gives
        /// asc, then desc, then asc again. The result is stored in HeaderSortDir, which must
        /// already hold a string.
        /// </summary>
        private string GetHeaderSortDirection(SortDirection sSortDirCmd)
        {
            string sNewSortDir;
            if (sSortDirCmd == SortDirection.Ascending)
            {
                sNewSortDir = "asc"; //ascending
                if (sNewSortDir == this.ViewState["HeaderSortDir"].ToString())
                {
                    sNewSortDir = "desc";
                }
            }

            else
            {
                sNewSortDir = "desc";
            }


            this.ViewState["HeaderSortDir"] = sNewSortDir;

            return sNewSortDir;
        }
        /// <summary>
        /// Returns true only when some header cell's column declares exactly this sort expression.
        /// It returns false for an empty expression, or when the grid has no header row yet because
        /// it has not been bound.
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
        protected void ReceivingHeaderGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Only a declared column expression reaches the ORDER BY below; any other value leaves
            // the grid as it is.
            if (!IsGridSortExpression(ReceivingHeaderGrid, e.SortExpression))
            {
                return;
            }
            // The ORDER BY is appended to the saved search text, so sorting keeps the current
            // filters. The saved text itself is not changed, so each sort starts again from the
            // unsorted query.
            SQL_ReceivingHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetHeaderSortDirection(e.SortDirection);
            ReceivingHeaderGrid.DataSourceID = "SQL_ReceivingHeader";
            ReceivingHeaderGrid.DataBind();
        }
        protected void ReceivingHeaderGrid_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Restores the saved header query only when the current command is empty, then rebinds
            // so the header grid shows the current search after any row command.
            if (SQL_ReceivingHeader.SelectCommand == "")
            {
                SQL_ReceivingHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
            }
            ReceivingHeaderGrid.DataSourceID = "SQL_ReceivingHeader";
            ReceivingHeaderGrid.DataBind();

        }
        protected void ReceivingDetailGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (!IsGridSortExpression(ReceivingDetailGrid, e.SortExpression))
            {
                return;
            }
            // Orders the current header's detail query. The direction is tracked separately from
            // the header grid.
            SQL_ReceivingDetail.SelectCommand = this.ViewState["currentDetailSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetDetailSortDirection(e.SortDirection);
            ReceivingDetailGrid.DataSourceID = "SQL_ReceivingDetail";
            ReceivingDetailGrid.DataBind();

            // The detail sort also rebinds the header grid from the saved header query, so both
            // grids are refreshed on this postback.
            if (SQL_ReceivingHeader.SelectCommand == "")
            {
                SQL_ReceivingHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
            }
            ReceivingHeaderGrid.DataSourceID = "SQL_ReceivingHeader";
            ReceivingHeaderGrid.DataBind();



        }

        /// <summary>
        /// Works the same way as GetHeaderSortDirection but stores under DetailSortDir, so each
        /// grid alternates its direction on its own.
        /// </summary>
        private string GetDetailSortDirection(SortDirection sSortDirCmd)
        {
            string sNewSortDir;
            if (sSortDirCmd == SortDirection.Ascending)
            {
                sNewSortDir = "asc"; //ascending
                if (sNewSortDir == this.ViewState["DetailSortDir"].ToString())
                {
                    sNewSortDir = "desc";
                }
            }

            else
            {
                sNewSortDir = "desc";
            }


            this.ViewState["DetailSortDir"] = sNewSortDir;

            return sNewSortDir;
        }
        protected void btnReceiveUsingPONumber_Click(object sender, EventArgs e)
        {
            Response.Redirect("ReceiveUsingPONumber.aspx");
        }
}
}
