/*
 * Searches inventory transfers and shows the matching headers in one grid and the chosen header's
 * line items in a second grid. A search builds a parameterized header query from the filter
 * controls, stores the SQL text in view state and binds the header grid. Picking a header row
 * builds the detail query the same way. Paging, sorting and row commands read the stored SQL back
 * from view state before rebinding. Sorting appends an ORDER BY whose direction is toggled through
 * view state.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace PelneTo.Screens
{
    public partial class InventoryTransfer : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Passing true ends the response, so no event handler on this page runs for a visitor
            // without a user ID in session.
            if (Session["CurrentUserID"] == null){
                Response.Redirect("Login.aspx", true);
            }

             // On a postback, if the data source still holds a command, it is overwritten with the
             // last SQL saved in view state, so the grid keeps showing the last search. Otherwise
             // only the grid's data source link is restored.
             if (Page.IsPostBack) {
                //Verify if there is a data source assigned if not then restore from previously current state
                if (SQL_TransferHeader.SelectCommand != "") {
                    SQL_TransferHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();
                }
                else {
                    TransferHeaderGrid.DataSourceID = "SQL_TransferHeader";
                }
                //Verify if there is a data source assigned if not then restore from previously current state
                if (SQL_TransferDetail.SelectCommand != "") {
                    SQL_TransferDetail.SelectCommand = ViewState["currentDetailSelectCommand"].ToString();
                }
                else {
                    TransferDetailGrid.DataSourceID = "SQL_TransferDetail";
                }

            }
            else {
                // Initialize sort direction for both headers and details
                ViewState["HeaderSortDir"] =  "";
                // An empty stored direction means the grid has not been sorted yet, so the first
                // ascending request gives "asc". The sort-direction methods call ToString on these
                // keys, so they must be set before any sort.
                ViewState["DetailSortDir"] =  "";
                    
            }
        }

        protected void toInventory_Click(object sender, EventArgs e)
        {
            Response.Redirect("Inventory.aspx");
        }
        protected void toAddEditTransfer_Click(object sender, EventArgs e)
        {
            Response.Redirect("AddEditTransfer.aspx?ID=-1");
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                //Reset select command before building stuff so the queries are not additive
                SQL_TransferHeader.SelectCommand = "SELECT * FROM Tbl_TransferHeader";
                
                // The base query is saved before any filter is built, so if an exception stops the
                // search, view state still holds a runnable query for later postbacks.
                ViewState["currentHeaderSelectCommand"] = SQL_TransferHeader.SelectCommand.ToString();

                // Clearing is needed because parameters from an earlier search would otherwise
                // remain, and a second search would add the same names again.
                SQL_TransferHeader.SelectParameters.Clear();
                string sDateStart = tb_DateStart.Text;
                string sDateEnd = tb_dateEnd.Text;
                string sProduct = DDProducts.SelectedValue;
                string sDescription = tb_ItemDesc.Text;
                string sComments = tb_Comments.Text;
                string sEmployee = ddEmployee.SelectedValue;
                string sWarehouse_From = dd_WarehouseFrom.SelectedValue;
                string sWarehouse_To = dd_WarehouseTo.SelectedValue;



                // The detail table is left-joined only so item filters can match. DISTINCT
                // collapses the repeated header rows that a header with several matching details
                // would produce.
                string sCmd = "SELECT DISTINCT H.ID, H.DateProcessed,W.Location as 'WarehouseFrom',WH.Location as 'WarehouseTo', E.FirstName + ' '+ E.LastName as 'Employee', H.Comments FROM Tbl_TransferHeader H LEFT JOIN Tbl_TransferDetail D ON H.ID=D.HeaderID Left Outer JOIN Tbl_Warehouse W ON H.Warehouse_From = W.ID "
                              + " Left Outer Join Tbl_Warehouse WH ON  H.Warehouse_To = WH.ID "
                              + " Left Outer Join Tbl_Employees E ON H.Who=E.ID ";

                // Because a WHERE clause always exists, each filter below can simply append " AND
                // ...". The filler still drops headers whose ID is zero or below.
                string sHWhere = " WHERE (H.ID > 0)"; //Used only as a filler to keep the AND sentences in order

                //*** Header query pieces ***

                //** WHERE: Dates
                if (sDateStart.Length > 0 && sDateEnd.Length > 0)
                {
                    //The user specified both a start date and an end date.

                    //Add an additional condition to the SQL query on the date
                    sHWhere += " AND ( H.DateProcessed BETWEEN @Start AND @End )";

                    //Add the parameters to the query.
                    SQL_TransferHeader.SelectParameters.Add("Start", sDateStart);
                    SQL_TransferHeader.SelectParameters.Add("End", sDateEnd);

                }
                else if (sDateStart.Length > 0 && sDateEnd == string.Empty) // start date only
                {
                    // The start-only and end-only branches both use the name DateProcessed. Only
                    // one of the three date branches can run, so that parameter is added at most
                    // once.
                    sHWhere += " AND H.DateProcessed >= @DateProcessed";
                    SQL_TransferHeader.SelectParameters.Add("DateProcessed", sDateStart);
                }
                else if (sDateStart == string.Empty && sDateEnd.Length > 0) // end date only
                {
                    sHWhere += " AND H.DateProcessed <= @DateProcessed";
                    SQL_TransferHeader.SelectParameters.Add("DateProcessed", sDateEnd);
                }


                //WHERE: WAREHOUSE FROM
                if (sWarehouse_From != string.Empty)
                {
                    sHWhere += " AND (H.Warehouse_From=@Warehouse_From)";
                    SQL_TransferHeader.SelectParameters.Add("Warehouse_From", sWarehouse_From);
                }

                //WHERE: WAREHOUSE TO
                if (sWarehouse_To != string.Empty)
                {
                    sHWhere += " AND (H.Warehouse_To=@Warehouse_To)";
                    SQL_TransferHeader.SelectParameters.Add("Warehouse_To", sWarehouse_To);
                }



                //WHERE: Item Number
                if (sProduct.Length > 0)
                {

                    // This filters on detail columns through the join. A header is kept if any one
                    // of its lines has this item number.
                    sHWhere += " AND (D.ItemNo = @ItemNo)";
                    SQL_TransferHeader.SelectParameters.Add("ItemNo", sProduct);

                }

                //WHERE: Description
                if (sDescription.Length > 0)
                {

                    sHWhere += " AND (D.ItemDesc like  @ItemDesc)";
                    // Wrapping the text in % makes LIKE a contains match. For example, "bolt"
                    // becomes "%bolt%" and matches "Hex bolt M8".
                    SQL_TransferHeader.SelectParameters.Add("ItemDesc", "%" + sDescription + "%");
                }

                //WHERE: comments
                if (sComments.Length > 0)
                {

                    sHWhere += " AND (H.Comments like @comments)";
                    SQL_TransferHeader.SelectParameters.Add("comments", "%" + sComments + "%");
                }

                //WHERE: Employee
                if (sEmployee.Length > 0)
                {

                    sHWhere += " AND (H.Who = @empid)";
                    SQL_TransferHeader.SelectParameters.Add("empid", sEmployee);
                }

                //Assign select Command
                SQL_TransferHeader.SelectCommand = sCmd + sHWhere;

                //Store current select statement in form view state
                ViewState["currentHeaderSelectCommand"] = sCmd + sHWhere;

                //Assign SQL to grid and bind
                TransferHeaderGrid.DataSourceID = "SQL_TransferHeader";
                // The command, its parameters and the data source ID must all be set before
                // DataBind, because the bind runs the query that is in place at that moment.
                TransferHeaderGrid.DataBind();

                //Reset caption and clear input controls
                TransferDetailGrid.Caption = "";

                // The inputs are cleared only after the bind has used them, so the form is empty
                // for the next search. The detail caption is blanked because it refers to the
                // previous selection.
                tb_DateStart.Text = string.Empty;
                tb_dateEnd.Text = string.Empty;
                tb_ItemDesc.Text = string.Empty;
                tb_Comments.Text = string.Empty;
                dd_WarehouseFrom.SelectedValue = "";
                dd_WarehouseTo.SelectedValue = "";
                ddEmployee.SelectedValue = "";
                DDProducts.SelectedValue = "";
            }
            catch (Exception ex)
            {
                // Any failure while building or binding is traced, reported through Elmah and
                // shown as an alert. The grid keeps whatever it last bound.
                Trace.Write("Error", "**Exception  in  btn_Search_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Searching');", true);
            }

        }

        //Load Details Grid based on a header selection
        protected void TransferHeaderGrid_SelectedIndexChanged(object sender, EventArgs e)
        {

            // SelectedDataKey holds the key field configured on the grid, here used as the
            // transfer header ID.
            string sHeaderID = TransferHeaderGrid.SelectedDataKey.Value.ToString();

            string sCmd = "SELECT D.ID, D.HeaderID, D.ItemNo,D.Code, D.ItemDesc, D.ItemQuantity, D.UnitCost, D.TotalCost FROM Tbl_TransferDetail D WHERE HeaderID=@HeaderID";

            SQL_TransferDetail.SelectParameters.Clear();
            // The parameters are cleared first, so that repeated selections do not add a second
            // HeaderID parameter.
            SQL_TransferDetail.SelectParameters.Add("HeaderID", sHeaderID);
             
            SQL_TransferDetail.SelectCommand = sCmd;

            // The detail SQL is stored so that detail paging and sorting can rebuild it. The
            // HeaderID parameter is expected to stay on the data source between postbacks.
            ViewState["currentDetailSelectCommand"] = sCmd;

            TransferDetailGrid.DataSourceID = "SQL_TransferDetail";

            // The header ID is placed straight into the caption markup. For example, selecting ID
            // 12 shows "Trasfer Details for Header Number 12" in bold.
            TransferDetailGrid.Caption = " <b>Trasfer Details for Header Number  " + sHeaderID + " </b>  ";

            TransferDetailGrid.DataBind();
        }


        //Rebind the header grid when a row command is raised.
        protected void TransferHeaderGrid_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            //Verify if there is a data source assigned if not then restore from previously current state
            if (SQL_TransferHeader.SelectCommand == "")
            {
                // This reloads the last search when the data source has lost its command, so a row
                // command does not rebind against an empty query.
                SQL_TransferHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();
            }

            TransferHeaderGrid.DataSourceID = "SQL_TransferHeader";
            TransferHeaderGrid.DataBind();
        }


        protected void TransferHeaderGrid_Sorting(object sender, GridViewSortEventArgs e)
        {

            // Only the data source gets the ORDER BY clause. View state keeps the unsorted query,
            // so each sort adds one clause to the base search instead of stacking clauses.
            SQL_TransferHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString() + " ORDER BY " + QuoteSortExpression(e.SortExpression) + " " + GetHeaderSortDirection(e.SortDirection);


            TransferHeaderGrid.DataSourceID = "SQL_TransferHeader";
            TransferHeaderGrid.DataBind();
        }
        private string GetHeaderSortDirection(SortDirection sSortDirCmd)
        {
            string sSortDir;
              
            if (sSortDirCmd == SortDirection.Ascending) {
                    sSortDir = "asc";

                    // An ascending request flips to descending when the last header sort was
                    // ascending. Traced: stored "" gives asc, stored "asc" gives desc, and stored
                    // "desc" gives asc again. A descending request always gives desc.
                    if (sSortDir == ViewState["HeaderSortDir"].ToString()) {
                        sSortDir = "desc";
                    }
                
            }
            else {
                sSortDir = "desc";
            }


            ViewState["HeaderSortDir"] = sSortDir;


            return sSortDir;
        }

        protected void TransferDetailGrid_Sorting(object sender, GridViewSortEventArgs e)
        {

            // The detail sort works the same way as the header sort, with its own stored query and
            // direction.
            SQL_TransferDetail.SelectCommand = ViewState["currentDetailSelectCommand"].ToString() + " ORDER BY " + QuoteSortExpression(e.SortExpression) + " " + GetDetailSortDirection(e.SortDirection);


            TransferDetailGrid.DataSourceID = "SQL_TransferDetail";
            TransferDetailGrid.DataBind();

            //Verify if there is a data source assigned if not then restore from previously current state
            if (SQL_TransferHeader.SelectCommand == "") {
                // The header grid is rebound as well, restoring its command from view state if
                // needed, so the header list still shows the current search after the detail sort
                // postback.
                SQL_TransferHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();
            }

            TransferHeaderGrid.DataSourceID = "SQL_TransferHeader";
            TransferHeaderGrid.DataBind();
        }
        //Quote each part of a sort column name as a SQL Server identifier
        private static string QuoteSortExpression(string sSortExpression)
        {
            // Each dot-separated part is trimmed, unwrapped if already bracketed, and rewrapped.
            // For example, "H.DateProcessed" becomes "[H].[DateProcessed]". A null or empty
            // expression becomes "[]".
            string[] parts = (sSortExpression ?? string.Empty).Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i].Trim();
                if (part.Length >= 2 && part.StartsWith("[") && part.EndsWith("]"))
                {
                    // Existing brackets are removed and their escaped "]]" turned back to "]"
                    // before re-escaping. For example, "[a]]b]" becomes a]b and then "[a]]b]"
                    // again, so nothing is double-escaped.
                    part = part.Substring(1, part.Length - 2).Replace("]]", "]");
                }
                parts[i] = "[" + part.Replace("]", "]]") + "]";
            }
            return string.Join(".", parts);
        }

        private string GetDetailSortDirection(SortDirection sSortDirCmd)
        {
            string sSortDir;
            
            if (sSortDirCmd == SortDirection.Ascending) {
                    sSortDir = "asc";

                    // This uses the same toggle as the header sort, but with its own stored
                    // direction, so sorting one grid does not flip the other.
                    if (sSortDir == ViewState["DetailSortDir"].ToString()) {
                        sSortDir = "desc";
                    }
                
            }
            else {
                sSortDir = "desc";
            }

            ViewState["DetailSortDir"] = sSortDir;


            return sSortDir;
        }


        protected void TransferHeaderGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The current command is kept in view state, otherwise rebinding loses the search that was applied
                SQL_TransferHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();
                //* Set the index to the new page
                TransferHeaderGrid.PageIndex = e.NewPageIndex;

                // PageIndex is set before binding, so this bind renders the requested page of the
                // stored search.
                TransferHeaderGrid.DataSourceID = "SQL_TransferHeader";
                TransferHeaderGrid.DataBind();

            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  TransferHeaderGrid_PageIndexChanging()** " + ex.ToString());
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Transfer Headers List');", true);
            }
        }


        protected void TransferDetailGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                //DETALLE TABLE
                // The current command is kept in view state, otherwise rebinding loses the search that was applied
                SQL_TransferDetail.SelectCommand = ViewState["currentDetailSelectCommand"].ToString();
                
                //* Set the index to the new page
                TransferDetailGrid.PageIndex = e.NewPageIndex;

                // This pages through the last selected header's lines, using the detail SQL saved
                // at selection time.
                TransferDetailGrid.DataSourceID = "SQL_TransferDetail";
                TransferDetailGrid.DataBind();

            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  TransferDetailGrid_PageIndexChanging()** " + ex.ToString());
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Transfer Details List');", true);
            }
        }

    }
}
