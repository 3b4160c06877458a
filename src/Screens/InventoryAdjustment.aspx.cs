/*
 * Searches inventory adjustment records in a master and detail pair of grids. A search builds a
 * filtered query over adjustment headers, their detail lines, warehouses and employees, binds
 * AdjustmentHeaderGrid and stores the query text in ViewState. Selecting a header binds
 * AdjustmentDetailGrid to that header's lines and stores that query too. Sorting, paging and row
 * commands rebuild each grid from its stored text, and separate ViewState sort-direction keys let
 * the two grids toggle independently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace PelneTo.Screens
{
    public partial class InventoryAdjustment : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Users without a session user ID go to the login page before anything else runs.
            if (Session["CurrentUserID"] == null)
              {
                  Response.Redirect("Login.aspx", true);
              }
           if (IsPostBack)
            {
                //Just in case EnableViewState="False"
                if (SQL_AdjustmentHeader.SelectCommand != "")
                    SQL_AdjustmentHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();
                else
                    AdjustmentHeaderGrid.DataSourceID = "SQL_AdjustmentHeader";
                if (SQL_AdjustmentDetail.SelectCommand != "")
                    SQL_AdjustmentDetail.SelectCommand = ViewState["currentDetailSelectCommand"].ToString();
                else
                    AdjustmentDetailGrid.DataSourceID = "SQL_AdjustmentDetail";
            }
            else
            {
                //Initial                 
                ViewState["HeaderSortDir"] = "";
                // Both sort keys start empty so the direction helpers can call ToString on them
                // and the first ascending sort of either grid yields asc.
                ViewState["DetailSortDir"] = "";
            }
        }

        protected void toInventory_Click(object sender, EventArgs e)
        {
            Response.Redirect("Inventory.aspx");
        }

        protected void btn_Adjustment_Click(object sender, EventArgs e)
        {
            Response.Redirect("AddEditAdjustment.aspx?ID=-1");
        }

        protected void btn_Search_Click(object sender, EventArgs e)
        {
           // A new search drops the caption naming the previously selected header.
           AdjustmentDetailGrid.Caption = "";
            try
            {
                SQL_AdjustmentHeader.SelectCommand = "SELECT * FROM Tbl_AdjustmentHeader";
                ViewState["currentHeaderSelectCommand"] = SQL_AdjustmentHeader.SelectCommand;
                SQL_AdjustmentHeader.SelectParameters.Clear();

                string StartDate = txtStartDate.Text;
                string EndDate = txtEndDate.Text;
                // An empty value in any filter control leaves that filter out of the query.
                string Employee = ddEmployee.SelectedItem.Value;
                string Warehouse = dd_Warehouse.SelectedValue;
                string ItemNo = txtItemNo.Text;
                string ItemDesc = txtItemDesc.Text;
                string Why = txtWhy.Text;
                // The base text already has its WHERE, so every filter begins with AND. The LEFT
                // JOIN to detail lines lets item filters match any line, and DISTINCT folds a
                // header with several matching lines into one row.
                string cmd = "SELECT distinct H.ID, H.DateProcessed, Tbl_Warehouse.Location, Tbl_Employees.FirstName + ' ' + Tbl_Employees.LastName as 'Who'  FROM Tbl_Employees,Tbl_Warehouse, Tbl_AdjustmentHeader H LEFT JOIN Tbl_AdjustmentDetail D ON H.ID=D.HeaderID where Tbl_Warehouse.ID=H.WarehouseID and Tbl_Employees.ID=H.Who";
                string cndwhere = "";

                if (Warehouse != string.Empty)
                {
                    cndwhere += " AND (H.WarehouseID = @WarehouseID)";
                    SQL_AdjustmentHeader.SelectParameters.Add("WarehouseID", Warehouse);
                }
                // Both dates give an inclusive range, a start date alone gives that date onward,
                // and an end date alone gives up to that date. The two single-date branches
                // exclude each other, so the DateProcessed parameter is added at most once.
                if (StartDate.Length > 0 && EndDate.Length > 0)
                {
                    cndwhere += " AND ( H.DateProcessed BETWEEN @Start AND @End )";
                    SQL_AdjustmentHeader.SelectParameters.Add("Start", StartDate);
                    SQL_AdjustmentHeader.SelectParameters.Add("End", EndDate);
                }
                else if (StartDate.Length > 0 && EndDate == string.Empty)
                {
                    cndwhere += " AND H.DateProcessed >= @DateProcessed";
                    SQL_AdjustmentHeader.SelectParameters.Add("DateProcessed", StartDate);
                }
                else if (StartDate == string.Empty && EndDate.Length > 0)
                {
                    cndwhere += " AND H.DateProcessed <= @DateProcessed";
                    SQL_AdjustmentHeader.SelectParameters.Add("DateProcessed", EndDate);
                }
                if (Employee.Length > 0)
                {
                    cndwhere += " AND (H.Who = @Who)";
                    SQL_AdjustmentHeader.SelectParameters.Add("Who", Employee);
                }
                
                if (ItemNo.Length > 0)
                {
                    // The item number must equal a detail line's code exactly, while description
                    // and reason match anywhere in their text.
                    cndwhere += " AND (D.Code = @Code)";
                    SQL_AdjustmentHeader.SelectParameters.Add("Code", ItemNo);
                }
                if (ItemDesc.Length > 0)
                {
                    cndwhere += " AND (D.ItemDesc like @ItemDesc)";
                    SQL_AdjustmentHeader.SelectParameters.Add("ItemDesc", "%" + ItemDesc + "%");
                }
                if (Why.Length > 0)
                {
                    cndwhere += " AND (D.why like @Why)";
                    SQL_AdjustmentHeader.SelectParameters.Add("Why", "%" + Why + "%");
                }

                SQL_AdjustmentHeader.SelectCommand = cmd + cndwhere;
                // Kept without ORDER BY so the sorting handler can append one and paging can
                // re-run the same filter.
                ViewState["currentHeaderSelectCommand"] = (cmd + cndwhere);
                AdjustmentHeaderGrid.DataSourceID = "SQL_AdjustmentHeader";
                AdjustmentHeaderGrid.DataBind();
                // Inputs are cleared after binding, so the grid shows the last search while the
                // form is empty for a new one.
                txtStartDate.Text = string.Empty;
                txtEndDate.Text = string.Empty;
                txtItemNo.Text = string.Empty;
                txtItemDesc.Text = string.Empty;
                txtWhy.Text = string.Empty;
                dd_Warehouse.SelectedValue = "";
                ddEmployee.SelectedValue = "";

            }
            catch (Exception Ex)
            {
                Trace.Write("Error", "**Exception  in  btn_Search_Click()**", Ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(Ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Searching');", true);
            }
        }
        protected void AdjustmentHeaderGrid_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Building Adjustment Detail from HeaderID
            try
            {
                GridViewRow row = AdjustmentHeaderGrid.SelectedRow;
                // The header ID is read from DataKeys and parsed as an integer, so only that
                // integer's text is appended to the detail query.
                int id = int.Parse(AdjustmentHeaderGrid.DataKeys[row.RowIndex].Value.ToString());
                //Update Adjustment Detail GridView
                string AdjustmentDetailCmdStr = "SELECT D.ID, D.HeaderID, D.ItemNo, D.Code,D.ItemDesc, D.ItemQuantity, D.UnitCost, D.TotalCost, D.Why FROM Tbl_AdjustmentDetail D WHERE HeaderID=" + id.ToString() ;
                SQL_AdjustmentDetail.SelectCommand = AdjustmentDetailCmdStr;
                // Stored so detail sorting and paging can re-run the query for this header.
                ViewState["currentDetailSelectCommand"] = AdjustmentDetailCmdStr;
                AdjustmentDetailGrid.DataSourceID = "SQL_AdjustmentDetail";
                AdjustmentDetailGrid.Caption = " <b>Adjustment Details Header Number  " + id + " </b>  ";
                AdjustmentDetailGrid.DataBind();
            }
            catch (Exception Ex)
            {
                Trace.Write("Error", "**Exception  in  AdjustmentHeaderGrid_SelectedIndexChanged()**", Ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(Ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Unexpected Error');", true);
            }
        }

        /// <summary>
        /// Rebinds the header grid from its stored query on each row command so the list keeps its
        /// rows while the command is handled.
        /// </summary>
        protected void AdjustmentHeaderGrid_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            //Keep
            if (SQL_AdjustmentHeader.SelectCommand == "")
                SQL_AdjustmentHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();
            AdjustmentHeaderGrid.DataSourceID = "SQL_AdjustmentHeader";
            AdjustmentHeaderGrid.DataBind();
        }

        /// <summary>
        /// An ascending request gives asc, or desc if asc was stored last under HeaderSortDir; a
        /// descending request always gives desc.
        /// </summary>
        private string GetHeaderSortDirection(SortDirection sSortDirCmd)
        {
            string sNuevaDir;
            if (sSortDirCmd == SortDirection.Ascending)
            {
                sNuevaDir = "asc";
                if (sNuevaDir == ViewState["HeaderSortDir"].ToString())
                {
                    sNuevaDir = "desc";
                }
            }
            else
                sNuevaDir = "desc";

            ViewState["HeaderSortDir"] = sNuevaDir;

            return sNuevaDir;
        }

        private static string SafeSortExpression(string sortExpression)
        {
            // The name is pasted into ORDER BY, so only letters, digits, underscores and dots
            // pass; anything else returns null and the query runs unsorted.
            if (string.IsNullOrEmpty(sortExpression) || !System.Text.RegularExpressions.Regex.IsMatch(sortExpression, @"^[A-Za-z0-9_\.]+$"))
                return null;
            return sortExpression;
        }

        protected void AdjustmentHeaderGrid_Sorting(object sender, GridViewSortEventArgs e)
        {

            //Re-run the query //With sorting directive 
            string sortExpression = SafeSortExpression(e.SortExpression);
            SQL_AdjustmentHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString() + (sortExpression != null ? " ORDER BY " + sortExpression + " " + GetHeaderSortDirection(e.SortDirection) : "");
            AdjustmentHeaderGrid.DataSourceID = "SQL_AdjustmentHeader";
            AdjustmentHeaderGrid.DataBind();
            AdjustmentDetailGrid.Caption = "";

        }

        protected void AdjustmentDetailGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            //Re-run the query //With sorting directive 
            string sortExpression = SafeSortExpression(e.SortExpression);
            // A header must have been selected first, because the stored detail query is written
            // by AdjustmentHeaderGrid_SelectedIndexChanged.
            SQL_AdjustmentDetail.SelectCommand = ViewState["currentDetailSelectCommand"].ToString() + (sortExpression != null ? " ORDER BY " + sortExpression + " " + GetDetailSortDirection(e.SortDirection) : "");
            AdjustmentDetailGrid.DataSourceID = "SQL_AdjustmentDetail";
            AdjustmentDetailGrid.DataBind();
            //Keep
            if (SQL_AdjustmentHeader.SelectCommand == "")
                SQL_AdjustmentHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();
            AdjustmentHeaderGrid.DataSourceID = "SQL_AdjustmentHeader";
            AdjustmentHeaderGrid.DataBind();

        }
        /// <summary>
        /// Uses its own DetailSortDir key, so sorting the detail grid does not change the direction
        /// the header grid uses next.
        /// </summary>
        private string GetDetailSortDirection(SortDirection sSortDirCmd)
        {
            string sNuevaDir;
            if (sSortDirCmd == SortDirection.Ascending)
            {
                sNuevaDir = "asc";
                if (sNuevaDir == ViewState["DetailSortDir"].ToString())
                {
                    sNuevaDir = "desc";
                }
            }
            else
                sNuevaDir = "desc";

            ViewState["DetailSortDir"] = sNuevaDir;

            return sNuevaDir;
        }


        protected void AdjustmentHeaderGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                //Re-run the query
               SQL_AdjustmentHeader.SelectCommand = ViewState["currentHeaderSelectCommand"].ToString();

                // The page index is set before DataBind so the rebind lands on the requested page.
                AdjustmentHeaderGrid.PageIndex = e.NewPageIndex;
                AdjustmentHeaderGrid.DataSourceID = "SQL_AdjustmentHeader";
                AdjustmentHeaderGrid.DataBind();
                 AdjustmentDetailGrid.Caption = "";
            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  AdjustmentHeaderGrid_PageIndexChanging()** " + ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Adjustment Headers List');", true);
            }
        }

        protected void AdjustmentDetailGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                //Re-run the query
                SQL_AdjustmentDetail.SelectCommand = ViewState["currentDetailSelectCommand"].ToString();
                // Only the detail grid changes page, and the header grid and caption stay as they
                // were.
                AdjustmentDetailGrid.PageIndex = e.NewPageIndex;
                AdjustmentDetailGrid.DataSourceID = "SQL_AdjustmentDetail";
                AdjustmentDetailGrid.DataBind();

            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  AdjustmentDetailGrid_PageIndexChanging()** " + ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Adjustment Details List');", true);
            }
        }

    }
}
