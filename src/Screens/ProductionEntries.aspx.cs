/*
 * Searches production entries by entry number, warehouse and date range, and lists them in a grid
 * that can be sorted, paged and used to open edit or report pages. The search builds SQL text with
 * named parameters on the SqlDataSource, binds the grid, and keeps the unsorted command text in
 * view state. Sorting and paging reuse that stored text, so they always work on the last search.
 * Sort direction toggles through a second view state value that is seeded on first load.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

namespace PelneTo.Screens
{
    public partial class ProductionEntries : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Requests without CurrentUserID in session go to the login page, and the true
            // argument ends the response so nothing below runs.
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }

            if (!this.Page.IsPostBack)
            {
                // Seeds the stored direction with an empty string, so the first ascending click in
                // GetSortDirection compares against a value and yields asc.
                ViewState["SortDir"] = "";
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            string warehouseid = dd_Warehouse.SelectedValue;
            string startdate = txtEntryDateStart.Text;
            string enddate = txtEntryDateEnd.Text;
            string entryid = txtEntryNumber.Text;

            try
            {
                string selectCommand = "select E.EntryID,E.DateOfEntry,Emp.FirstName + ' ' +Emp.LastName as 'Name',W.Location " +
                                       " from Tbl_ProductionEntries E" +
                                       " left join Tbl_Employees Emp " +
                                       " on E.EntryMadebyEmployee = Emp.ID " +
                                       " left join Tbl_Warehouse W" +
                                       " on E.WarehouseID = W.ID";

                // The always-true start lets each optional filter below be appended with a leading
                // and.
                string whereClause = " where E.EntryID>0 ";

                // Clears parameters left from an earlier search, so a name such as EntryID is not
                // added a second time.
                SQL_ProductionEntry.SelectParameters.Clear();
                
                if (entryid.Length > 0)
                {
                    whereClause += " and (E.EntryID=@EntryID)";
                    SQL_ProductionEntry.SelectParameters.Add("EntryID", entryid);
                }
                // The dropdown value 0 adds no warehouse filter, so entries from every warehouse
                // match.
                if (warehouseid != "0")
                {
                    whereClause += " AND (E.WarehouseID=@WID)";
                    SQL_ProductionEntry.SelectParameters.Add("WID", warehouseid);
                }
                // With both dates the range is closed on both sides; with only one date, only that
                // side is bounded.
                if (startdate.Length > 0 && enddate.Length > 0)
                {
                    whereClause += " and (E.DateOfEntry >= @datestart and E.DateOfEntry<= @dateend)";
                    SQL_ProductionEntry.SelectParameters.Add("datestart", startdate);
                    // The end date gets 23:59:59.997, the last time a SQL Server datetime holds
                    // before midnight, so entries made late on the end day still match.
                    SQL_ProductionEntry.SelectParameters.Add("dateend", enddate + " 23:59:59.997");

                }
                else if (startdate.Length > 0)
                {
                    whereClause += " and (E.DateOfEntry >= @datestart)";
                    SQL_ProductionEntry.SelectParameters.Add("datestart", startdate);
                }
                else if (enddate.Length > 0)
                {
                    whereClause += " and (E.DateOfEntry <= @dateend)";
                    SQL_ProductionEntry.SelectParameters.Add("dateend", enddate + " 23:59:59.997");
                }


                SQL_ProductionEntry.SelectCommand = selectCommand + whereClause;
                ProductionEntryGrid.DataSourceID = "SQL_ProductionEntry";
                ProductionEntryGrid.DataBind();
                // Stored without ORDER BY so that sorting and paging can reuse the search and
                // append their own clause.
                ViewState["CurrentSelectCommand"] = selectCommand + whereClause;
                // The inputs are reset after each search, while the grid keeps showing the result.
                txtEntryNumber.Text = "";
                txtEntryDateStart.Text = "";
                txtEntryDateEnd.Text = "";
                dd_Warehouse.SelectedValue = "0";
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btnSearch_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Get Entry Details');", true);
            }
        }         

        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        protected void ProductionEntryGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Each cell takes as its tooltip the header text of the column at the same
                // position.
                e.Row.Cells[i].ToolTip = ProductionEntryGrid.Columns[i].HeaderText;
            }
        }

        protected void ProductionEntryGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            
            try
            {
                // A sort expression is pasted into the SQL text only if it matches a grid column's
                // SortExpression; any other value returns without rebinding.
                if (!ProductionEntryGrid.Columns.Cast<DataControlField>().Any(c => c.SortExpression == e.SortExpression))
                    return;
                // Before any search there is no stored command, so ToString throws and the catch
                // shows the alert.
                SQL_ProductionEntry.SelectCommand = ViewState["CurrentSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetSortDirection(e.SortDirection);
                ProductionEntryGrid.DataSourceID = "SQL_ProductionEntry";
                ProductionEntryGrid.DataBind();

            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  ProductionEntryGrid_Sorting()** " + ex.ToString());
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Sorting Production Entry Grid');", true);

            }
        }
        /// <summary>
        /// Toggles one direction shared by all columns. Example: stored empty, Ascending gives asc;
        /// the next Ascending sees asc and gives desc; the next sees desc and gives asc. A new
        /// column clicked right after an asc sort is therefore sorted desc.
        /// </summary>
        protected string GetSortDirection(SortDirection sSortDirCmd)
        {
            string stSortDir = "";
            if (sSortDirCmd == SortDirection.Ascending)
            {
                stSortDir = "asc";
                if (stSortDir == ViewState["SortDir"].ToString())
                    stSortDir = "desc";
            }
            else
                stSortDir = "desc";

            ViewState["SortDir"] = stSortDir;
            return stSortDir;
        }

        protected void ProductionEntryGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // Paging rebinds with the stored search text only, without any ORDER BY that
                // sorting added.
                SQL_ProductionEntry.SelectCommand = ViewState["CurrentSelectCommand"].ToString();
                ProductionEntryGrid.PageIndex = e.NewPageIndex;
                ProductionEntryGrid.DataSourceID = "SQL_ProductionEntry";
                ProductionEntryGrid.DataBind();
            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  ProductionEntryGrid_PageIndexChanging()** " + ex.ToString());
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Production Entry Grid');", true);

            }
        }

        protected void btnAddNewProductionEntry_Click(object sender, EventArgs e)
        {
            // Opens the edit page with ID=-1 instead of an existing entry number.
            Response.Redirect("AddEditProductionEntry.aspx?ID=-1");
        }

        protected void btnSelect_Click(object sender, EventArgs e)
        {
            Button btnselect = (Button)sender;
            // The button's naming container is its grid row, whose index selects that row's data
            // key.
            GridViewRow gvr = (GridViewRow)btnselect.NamingContainer;
            int entry_no = int.Parse(ProductionEntryGrid.DataKeys[gvr.RowIndex].Value.ToString() );
            
            Response.Redirect("AddEditProductionEntry.aspx?ID=" + entry_no);
        }

        protected void btnViewReport_Click(object sender, EventArgs e)
        {
            Button btnview = (Button)sender;
            GridViewRow gvr = (GridViewRow)btnview.NamingContainer;
            string entry_no = ProductionEntryGrid.DataKeys[gvr.RowIndex].Value.ToString();         

            Response.Redirect("ProductionReport.aspx?ID=" + entry_no);
        }
    }
}
