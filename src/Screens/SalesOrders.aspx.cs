/*
 * Web Forms page that searches sale headers and shows the lines of the one the user selects.
 * Search_Click builds a parameterized SELECT from the filter controls, points SQL_SaleHeader at it
 * and saves the command text in ViewState under currentHeaderSelectCommand. Selecting a header row
 * does the same for the detail grid under currentDetailSelectCommand. Later postbacks (Page_Load,
 * sorting, paging, row commands) read these stored strings back and rebind the grids. Sort
 * direction toggles through the HeaderSortDir and DetailSortDir ViewState keys. Failures are
 * written to the trace, raised to Elmah and shown to the user as a browser alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Elmah;

namespace PelneTo.Screens
{
    public class SalesOrders : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Button toLanding;
        protected Label Label1;
        protected TextBox tb_ItemNo;
        protected Label Label2;
        protected TextBox tb_ItemDesc;
        protected Label Label3;
        protected TextBox tb_DateStart;
        protected Label Label6;
        protected TextBox tb_DateEnd;
        protected SqlDataSource sds_Warehouse;
        protected Label Label4;
        protected ListBox lb_Warehouse;
        protected SqlDataSource sds_employee;
        protected Label Label5;
        protected ListBox lb_Employees;
        protected Label Label7;
        protected DropDownList dd_Customer;
        protected SqlDataSource sds_Customer;
        protected Button Search;
        protected SqlDataSource SQL_SaleHeader;
        protected SqlDataSource PaymentTypeDataSource;
        protected SqlDataSource PaymentStatusDataSource;
        protected Panel Panel2;
        protected GridView SaleHeaderGrid;
        protected SqlDataSource SQL_SaleDetail;
        protected Panel Panel1;
        protected GridView SaleDetailGrid;
        protected Button btnSalesSearch;
        protected Button NewSale;
        protected Button btnSalesUsingCustomerOrder;

        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first request the sort-direction keys are set to empty strings, because
            // GetHeaderSortDirection and GetDetailSortDirection call ToString on them. With ""
            // stored, the first ascending request yields "asc".
            if (!Page.IsPostBack)
            {
                this.ViewState["HeaderSortDir"] = "";
                this.ViewState["DetailSortDir"] = "";

            }
            else
            {
                // On postback, a header data source that already has a command text gets it
                // replaced by the last command stored in ViewState. Otherwise the grid is only
                // pointed at the data source.
                if (SQL_SaleHeader.SelectCommand != "")
                {
                    SQL_SaleHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
                }
                else
                {
                    SaleHeaderGrid.DataSourceID = "SQL_SaleHeader";
                }


                // The detail grid follows the same rule, using the command that
                // SaleHeaderGrid_SelectedIndexChanged stored.
                if (SQL_SaleDetail.SelectCommand != "")
                {
                    SQL_SaleDetail.SelectCommand = this.ViewState["currentDetailSelectCommand"].ToString();
                }
                else
                {
                    SaleDetailGrid.DataSourceID = "SQL_SaleDetail";
                }
            }
        }

        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }




        protected void NewSale_Click(object sender, EventArgs e)
        {
            // Opens the sale editor with ID -1 passed in the query string instead of the key of an
            // existing sale.
            Response.Redirect("NewSale.aspx?ID=" + "-1");
        }

        protected void SaleHeaderGrid_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The grid's data key of the clicked row is the sale header ID. It reaches SQL only as
            // the @headerID parameter, never as text in the query.
            string sSaleID = SaleHeaderGrid.SelectedDataKey.Value.ToString();
            // INNER JOIN with Tbl_Products means a sale line whose Code has no matching product is
            // left out of the detail grid.
            string sDetailSelectCommand = "SELECT D.ID, D.HeaderID, D.Code, D.ItemDesc, D.ItemQuantity, D.UnitCost, D.TotalCost, P.Description FROM Tbl_SaleDetail D INNER JOIN Tbl_Products P ON D.Code = P.Code WHERE HeaderID=@headerID";
            SQL_SaleDetail.SelectParameters.Clear();
            SQL_SaleDetail.SelectParameters.Add("headerID", sSaleID);
            //update detail to show the selected sale
            SQL_SaleDetail.SelectCommand = sDetailSelectCommand;

            //store detail select command in viewstate for further use
            this.ViewState["currentDetailSelectCommand"] = sDetailSelectCommand;


            SaleDetailGrid.DataSourceID = "SQL_SaleDetail";
            // The caption shows the sale ID as the invoice number.
            SaleDetailGrid.Caption = " <b> Invoice Number  " + sSaleID + " </b>  ";
            SaleDetailGrid.DataBind();
        }



        /// <summary>
        /// Builds the header query in two parts: a fixed SELECT/FROM and a WHERE clause that grows
        /// one AND condition per filled-in filter, with every user value passed as a named
        /// parameter.
        /// </summary>
        protected void Search_Click(object sender, EventArgs e)
        {
            try
            {
                string startDate = tb_DateStart.Text;
                string endDate = tb_DateEnd.Text;
                string itemNo = tb_ItemNo.Text;
                string itemDesc = tb_ItemDesc.Text;
                string selectedCustomer = dd_Customer.SelectedItem.Value;
                // The LEFT JOIN to Tbl_SaleDetail returns one row per sale line. DISTINCT folds
                // these back to one row per header. Sales without lines still appear unless an
                // item filter is used, because LIKE on a NULL D.Code matches nothing.
                string baseSelectCommand = "SELECT DISTINCT H.ID, H.SaleDate,H.PaymentTypeID,PT.TypeDescription,  H.ChequeNumber,H.ReceivedDate,H.PaymentStatusID,PS.StatusDescription,  H.Notes, W.Location as 'Warehouse',  E.FirstName + ' ' + E.LastName as 'SoldBy',  C.FirstName + ' ' + C.LastName as 'Customer'  FROM  Tbl_SaleHeader H LEFT JOIN Tbl_SaleDetail D ON H.ID=D.HeaderID  left join Tbl_Warehouse W on W.ID=H.WarehouseID  left join Tbl_Employees E on E.ID=H.EmployeeID  left join Tbl_Customers C on C.ID=H.CustomerID  left join Tbl_PaymentType PT on PT.PaymentTypeID=H.PaymentTypeID  left join Tbl_PaymentStatus PS on PS.PaymentStatusID = H.PaymentStatusID ";
                // An always-true starting condition, so every filter below can simply prepend "
                // AND".
                string moreSelectCommand = " Where H.ID>0 ";
                SQL_SaleHeader.SelectParameters.Clear();

                //SaleDate
                if (startDate.Length > 0 && endDate.Length > 0)
                {
                    moreSelectCommand += " AND (H.SaleDate BETWEEN @dateStart AND @dateEnd)";
                    SQL_SaleHeader.SelectParameters.Add("dateStart", startDate);
                    SQL_SaleHeader.SelectParameters.Add("dateEnd", endDate);
                }
                else if (startDate.Length > 0 && endDate.Length == 0)
                {
                    moreSelectCommand += " AND (H.SaleDate >= @saleDate)";
                    SQL_SaleHeader.SelectParameters.Add("saleDate", startDate);
                }
                else if (startDate.Length == 0 && endDate.Length > 0)
                {
                    moreSelectCommand += " AND (H.SaleDate <= @saleDate)";
                    SQL_SaleHeader.SelectParameters.Add("saleDate", endDate);
                }

                //warehouse
                if (lb_Warehouse.GetSelectedIndices().Length > 0)
                {
                    string items = string.Empty;
                    List<string> selValues = new List<string>();
                    foreach (ListItem item in lb_Warehouse.Items)
                    {
                        if (item.Selected)
                        {
                            SQL_SaleHeader.SelectParameters.Add("warehouse" + selValues.Count, item.Value);
                            selValues.Add("@warehouse" + selValues.Count);
                        }
                    }
                    if (selValues.Count > 1)
                    {
                        items = string.Join(", ", selValues);
                        moreSelectCommand += string.Format(" AND ( H.WarehouseID IN ({0}) )", items);

                    }
                    else
                    {
                        moreSelectCommand += string.Format(" AND (H.WarehouseID IN ({0}) )", selValues[0].ToString());
                    }
                }

                //Employee
                if (lb_Employees.GetSelectedIndices().Length > 0)
                {
                    string items = string.Empty;
                    List<string> selValues = new List<string>();
                    foreach (ListItem item in lb_Employees.Items)
                    {
                        if (item.Selected)
                        {
                            SQL_SaleHeader.SelectParameters.Add("employee" + selValues.Count, item.Value);
                            selValues.Add("@employee" + selValues.Count);
                        }
                    }
                    if (selValues.Count > 1)
                    {
                        items = string.Join(", ", selValues);
                        moreSelectCommand += string.Format(" AND ( H.EmployeeID IN ({0}) )", items);

                    }
                    else
                    {
                        moreSelectCommand += string.Format(" AND (H.EmployeeID IN ({0}) )", selValues[0].ToString());
                    }
                }

                //ItemNo - Code
                if (itemNo.Length > 0)
                {
                    // The parameter value is wrapped in % on the SQL side, so any code containing
                    // the text matches. A % or _ typed by the user still acts as a LIKE wildcard.
                    moreSelectCommand += " AND (D.Code LIKE '%' + @itemNo + '%')";
                    SQL_SaleHeader.SelectParameters.Add("itemNo", itemNo);
                }

                //ItemDesc
                if (itemDesc.Length > 0)
                {
                    moreSelectCommand += " AND (D.ItemDesc LIKE '%' + @itemDesc + '%')";
                    SQL_SaleHeader.SelectParameters.Add("itemDesc", itemDesc);
                }

                //CustomerID
                if (selectedCustomer != "0")
                {
                    moreSelectCommand += " AND (H.CustomerID = @custid)";
                    SQL_SaleHeader.SelectParameters.Add("custid", selectedCustomer);
                }

                //Final Select Command
                SQL_SaleHeader.SelectCommand = baseSelectCommand + moreSelectCommand;
                SaleHeaderGrid.DataSourceID = "SQL_SaleHeader";
                SaleHeaderGrid.DataBind();

                // The stored text has no ORDER BY. Sorting appends one to this text without saving
                // it, so a later page change rebinds with this unsorted command.
                this.ViewState["currentHeaderSelectCommand"] = baseSelectCommand + moreSelectCommand;

                //Reset Search Fields
                tb_DateStart.Text = String.Empty;
                tb_DateEnd.Text = String.Empty;
                tb_ItemNo.Text = String.Empty;
                tb_ItemDesc.Text = String.Empty;
                lb_Warehouse.ClearSelection();
                lb_Employees.ClearSelection();
            }
            catch (Exception ex)
            {
                // Any failure while building or binding the query leaves the grid as it was. The
                // error is traced, raised to Elmah and shown as an alert.
                Trace.Write("Error", "**Exception  in  btn_Search_Click()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Searching');", true);  // last parameter adds the script tags
            }
        }

        protected void SaleHeaderGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            // The sort expression is checked against the grid's own columns before it is
            // concatenated into ORDER BY. A value no column declares ends the handler without
            // rebinding.
            if (!IsGridSortExpression(SaleHeaderGrid, e.SortExpression))
            {
                return;
            }

            // Append sort direction to command string
            SQL_SaleHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetHeaderSortDirection(e.SortDirection);
            SaleHeaderGrid.DataSourceID = "SQL_SaleHeader";
            SaleHeaderGrid.DataBind();
        }

        /// <summary>
        /// Returns true only if some column's SortExpression equals the given text exactly,
        /// compared ordinally and so case-sensitively. Null or empty input returns false.
        /// </summary>
        private static bool IsGridSortExpression(GridView grid, string sortExpression)
        {
            if (string.IsNullOrEmpty(sortExpression))
            {
                return false;
            }
            foreach (DataControlField field in grid.Columns)
            {
                if (string.Equals(field.SortExpression, sortExpression, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// One stored direction is shared by all header columns. If the grid reports Ascending
        /// three times in a row, the result is asc, then desc, then asc. Clicking a new column
        /// after an asc sort therefore gives desc.
        /// </summary>
        private string GetHeaderSortDirection(SortDirection sSortDirCmd)
        {
            string sSortDir;

            //sSortDir holds asc or desc depending on sorting.
            if (sSortDirCmd == SortDirection.Ascending)
            {
                sSortDir = "asc";
                // Toggle sort direction.
                if (sSortDir == this.ViewState["HeaderSortDir"].ToString())
                {
                    sSortDir = "desc";
                }
            }
            else
            {
                sSortDir = "desc";
            }

            // Store new sort direction.
            this.ViewState["HeaderSortDir"] = sSortDir;
            return sSortDir;
        }

        /// <summary>
        /// Any row command rebinds the header grid. The stored command is reapplied only when the
        /// data source has no command text.
        /// </summary>
        protected void SaleHeaderGrid_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            //if SQL_SaleHeader not set, set it from viewstate
            if (SQL_SaleHeader.SelectCommand == "")
            {
                SQL_SaleHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
            }

            SaleHeaderGrid.DataSourceID = "SQL_SaleHeader";
            SaleHeaderGrid.DataBind();
        }

        /// <summary>
        /// The detail grid is rebound with the sorted detail query first. The header grid is then
        /// rebound as well, so both grids stay populated after the postback.
        /// </summary>
        protected void SaleDetailGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (!IsGridSortExpression(SaleDetailGrid, e.SortExpression))
            {
                return;
            }

            //update Detail Grid first
            // Append sort direction to command string
            SQL_SaleDetail.SelectCommand = this.ViewState["currentDetailSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetDetailSortDirection(e.SortDirection);
            SaleDetailGrid.DataSourceID = "SQL_SaleDetail";
            SaleDetailGrid.DataBind();


            //now update Header after updating Detail
            if (SQL_SaleHeader.SelectCommand == "")
            {
                SQL_SaleHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
            }

            SaleHeaderGrid.DataSourceID = "SQL_SaleHeader";
            SaleHeaderGrid.DataBind();
        }

        /// <summary>
        /// Works like GetHeaderSortDirection but keeps its own DetailSortDir, so sorting one grid
        /// does not flip the other's direction.
        /// </summary>
        private string GetDetailSortDirection(SortDirection sSortDirCmd)
        {
            string sSortDir;

            //sSortDir holds asc or desc depending on sorting.
            if (sSortDirCmd == SortDirection.Ascending)
            {
                sSortDir = "asc";
                // Toggle sort direction.
                if (sSortDir == this.ViewState["DetailSortDir"].ToString())
                {
                    sSortDir = "desc";
                }
            }
            else
            {
                sSortDir = "desc";
            }

            // Store new sort direction.
            this.ViewState["DetailSortDir"] = sSortDir;
            return sSortDir;
        }

        protected void SaleHeaderGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //Headers Tooltip
            // Each cell's tooltip is the header text of the column at the same index. This assumes
            // one cell per declared column.
            for (int i = 0; i <= e.Row.Cells.Count - 1; i++)
            {
                e.Row.Cells[i].ToolTip = SaleHeaderGrid.Columns[i].HeaderText;
            }


            //Color rows by payment status
            try
            {
                //only interested in row not in editmode and row is DataRow
                if ((e.Row.RowState & DataControlRowState.Edit) != DataControlRowState.Edit
                    && e.Row.RowType == DataControlRowType.DataRow)
                {
                    // The row colour comes from the visible text of the lblPaymentStatus label,
                    // not from PaymentStatusID. Any text other than the four listed leaves the
                    // default colour. If the label is missing, the cast or Text access fails and
                    // the catch below shows an alert.
                    string sPmtStatus = (((Label)e.Row.FindControl("lblPaymentStatus")).Text);
                    if (sPmtStatus == "Select Payment Status")
                    {
                        e.Row.ForeColor = System.Drawing.Color.Black;
                    }
                    else
                        if (sPmtStatus == "UnPaid")
                    {
                        e.Row.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                            if (sPmtStatus == "Partly Paid")
                    {
                        e.Row.ForeColor = System.Drawing.Color.DarkBlue;
                    }
                    else
                                if (sPmtStatus == "Fully Paid")
                    {
                        e.Row.ForeColor = System.Drawing.Color.Green;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  SaleHeaderGrid_RowDataBound()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error in RowData Bound');", true);  // last parameter adds the script tags
            }
        }

        protected void SaleDetailGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //Headers Tooltip
            // Detail cells get column header tooltips in the same way as the header grid.
            for (int i = 0; i <= e.Row.Cells.Count - 1; i++)
            {
                e.Row.Cells[i].ToolTip = SaleDetailGrid.Columns[i].HeaderText;
            }
        }

        protected void btnSalesSearch_Click(object sender, EventArgs e)
        {
            Response.Redirect("SalesSearch.aspx");
        }

        protected void btnSalesUsingCustomerOrder_Click(object sender, EventArgs e)
        {
            Response.Redirect("SalesUsingCO.aspx");
        }

        protected void SaleHeaderGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            //set SQL_SaleHeader from viewstate
            try
            {
                // The page index must be set before DataBind so the grid shows the requested page.
                // The stored command is reapplied first because paging rebinds from scratch.
                SQL_SaleHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
              
                SaleHeaderGrid.PageIndex = e.NewPageIndex;
                SaleHeaderGrid.DataSourceID = "SQL_SaleHeader";
                SaleHeaderGrid.DataBind();
            }
            catch (Exception ex)
            {
                ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  SaleHeaderGrid_PageIndexChanging()** " + ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Sale Headers List');", true);  // last parameter adds the script tags
            }

        }
    }
}
