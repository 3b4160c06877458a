/*
 * Code-behind for a loan search page that sends logged-in users to a filtered list of loan
 * headers, with the selected header's detail lines shown in a second grid. Search_Click builds a
 * parameterised SQL string from the filter controls, binds the header grid and saves the command
 * text in ViewState. Page_Load, paging, sorting and row commands read that saved text back,
 * because each postback needs the data source's command set again before rebinding. Selecting a
 * header row builds the detail query and saves it the same way. Both grids' sort handlers share
 * one ViewState direction value, "HeaderSortDir".
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Data.SqlClient;
namespace PelneTo.Screens
{
    public class Loans : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Button toLanding;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox tb_ItemNo;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox tb_ItemDesc;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox tb_DateStart;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox tb_DateEnd;
        protected System.Web.UI.WebControls.SqlDataSource sds_Warehouse;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.ListBox lb_Warehouse;
        protected System.Web.UI.WebControls.SqlDataSource sds_employee;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.ListBox lb_Employees;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.DropDownList dd_Customer;
        protected System.Web.UI.WebControls.SqlDataSource sds_Customer;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.TextBox txtLoanInvoice;
        protected System.Web.UI.WebControls.Button Search;
        /// <summary>
        /// Its SelectCommand is replaced at run time by the text Search_Click builds, rather than
        /// coming from one fixed query.
        /// </summary>
        protected System.Web.UI.WebControls.SqlDataSource SQL_LoanHeader;
        protected System.Web.UI.WebControls.Panel Panel2;
        protected System.Web.UI.WebControls.GridView LoanHeaderGrid;
        protected System.Web.UI.WebControls.SqlDataSource SQL_LoanDetail;
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.GridView LoanDetailGrid;
        protected System.Web.UI.WebControls.Button NewLoan;
        
        /// <summary>
        /// Anyone without a CurrentUserID in session is sent to the login page; Redirect with true
        /// ends the response, so no grid work runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //redirect
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }
            else
            {
                // On first load the sort-direction entries start empty, so the first ascending
                // sort on a column compares against "" and yields "asc".
                if(!this.Page.IsPostBack)
                {
                this.ViewState["HeaderSortDir"] = "";
                this.ViewState["DetailSortDir"] = "";
                }
                else
                {
                    // On postback, a non-empty command is replaced by the text saved in ViewState,
                    // so the grids rebind against the last search or selection rather than the
                    // original command.
                    if (SQL_LoanHeader.SelectCommand != "")
                    {
                        SQL_LoanHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
                       
                    }
                    else
                    {
                        LoanHeaderGrid.DataSourceID = "SQL_LoanHeader";
                    }

                    if (SQL_LoanDetail.SelectCommand != "")
                    {
                        SQL_LoanDetail.SelectCommand = this.ViewState["currentDetailSelectCommand"].ToString();
                    }
                    else
                    {
                        LoanDetailGrid.DataSourceID = "SQL_LoanDetail";
                    }
                }
            }
        }
        


        /// <summary>
        /// The selected row's data key is the loan header ID, and it becomes the HeaderID parameter
        /// of the detail query.
        /// </summary>
        protected void LoanHeaderGrid_SelectedIndexChanged(object sender, EventArgs e)
        {
            string invoice = LoanHeaderGrid.SelectedDataKey.Value.ToString();
            string detailSQL = "SELECT D.ID, D.HeaderID, D.Code, D.ItemDesc, D.ItemQuantity, D.UnitCost, D.TotalCost,D.Status, P.Description FROM Tbl_LoanDetail D INNER JOIN Tbl_Products P ON D.Code = P.Code WHERE HeaderID=@HeaderID";
            // Parameters are cleared first so that repeated selections do not pile up duplicate
            // HeaderID entries.
            SQL_LoanDetail.SelectParameters.Clear();
            SQL_LoanDetail.SelectParameters.Add("HeaderID", invoice);
            SQL_LoanDetail.SelectCommand = detailSQL;

            // Only the SQL text is saved; Page_Load and LoanDetailGrid_Sorting read it back on
            // later postbacks.
            this.ViewState["currentDetailSelectCommand"] = detailSQL;

            LoanDetailGrid.DataSourceID = "SQL_LoanDetail";

            LoanDetailGrid.Caption = " <b> Loan Invoice  " + invoice + " </b>  ";
            LoanDetailGrid.DataBind();
        }

        /// <summary>
        /// Sorting appends ORDER BY to the saved search text, so it re-sorts the current result set
        /// and does not replace it.
        /// </summary>
        protected void LoanHeaderGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            // The sort expression is spliced into SQL, so only values that match a grid column's
            // own SortExpression are allowed; anything else cancels the sort.
            if (!IsColumnSortExpression(LoanHeaderGrid, e.SortExpression))
            {
                e.Cancel = true;
                return;
            }
            SQL_LoanHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + this.GetHeaderSortDirection(e.SortDirection);
            LoanHeaderGrid.DataSourceID = "SQL_LoanHeader";
            LoanHeaderGrid.DataBind();
        }

        /// <summary>
        /// Returns true only when some column of the grid has a non-empty SortExpression equal to
        /// the requested one; columns with no sort expression never match.
        /// </summary>
        private static bool IsColumnSortExpression(GridView grid, string sortExpression)
        {
            foreach (DataControlField column in grid.Columns)
            {
                if (!string.IsNullOrEmpty(column.SortExpression) && column.SortExpression == sortExpression)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Turns repeated ascending requests into a toggle using ViewState. For example, with a
        /// stored "" the first call gives "asc", the second finds "asc" stored and gives "desc",
        /// and the third finds "desc" stored and gives "asc" again. The detail grid's sorting calls
        /// this too, so both grids share one stored direction.
        /// </summary>
        private string GetHeaderSortDirection(SortDirection sSortDirCmd)
        {
            string sSortDir;

            if (sSortDirCmd == SortDirection.Ascending)
            {
                sSortDir = "asc";
                if (sSortDir == this.ViewState["HeaderSortDir"].ToString())
                {
                    sSortDir = "desc";
                }
            }
            else
            {
                sSortDir = "desc";
            }
            // The chosen direction is stored so the next call can compare against it.
            this.ViewState["HeaderSortDir"] = sSortDir;

            return sSortDir;
        }
        /// <summary>
        /// Copies each column's header text into the matching cell's tooltip; this relies on the
        /// row having no more cells than the grid has declared columns.
        /// </summary>
        protected void LoanHeaderGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].ToolTip = LoanHeaderGrid.Columns[i].HeaderText;
            }
        }

        protected void LoanHeaderGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The saved search text is restored before the page index changes, so the new page
                // comes from the same filtered query.
                SQL_LoanHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
                LoanHeaderGrid.PageIndex = e.NewPageIndex;

                LoanHeaderGrid.DataSourceID = "SQL_LoanHeader";
                LoanHeaderGrid.DataBind();

            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  LoanHeaderGrid_PageIndexChanging()** " + ex);

                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Paging Loan Headers List');", true);
            }
        }

        /// <summary>
        /// This works like header sorting but on the saved detail query. The direction comes from
        /// the same "HeaderSortDir" entry the header grid uses.
        /// </summary>
        protected void LoanDetailGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (!IsColumnSortExpression(LoanDetailGrid, e.SortExpression))
            {
                e.Cancel = true;
                return;
            }
            SQL_LoanDetail.SelectCommand = this.ViewState["currentDetailSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + this.GetHeaderSortDirection(e.SortDirection);
            LoanDetailGrid.DataSourceID = "SQL_LoanDetail";
            LoanDetailGrid.DataBind();


            // restore the table header grid
            if (SQL_LoanHeader.SelectCommand == "")
            {
                SQL_LoanHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
            }
            LoanHeaderGrid.DataSourceID = "SQL_LoanHeader";
            LoanHeaderGrid.DataBind();
        }

        /// <summary>
        /// Mirrors the header grid's tooltip step for detail cells.
        /// </summary>
        protected void LoanDetailGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].ToolTip = LoanDetailGrid.Columns[i].HeaderText;
            }
        }

       

        protected void NewLoan_Click(object sender, EventArgs e)
        {
            Response.Redirect("NewLoan.aspx");
        }
        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }


       
        /// <summary>
        /// A new query is built from every filled-in filter. Each filter adds an AND clause plus
        /// its own named parameter, so user input reaches the SQL only as parameter values, except
        /// the listbox values, which are also passed as parameters.
        /// </summary>
        protected void Search_Click(object sender, EventArgs e)
        {
            try
            {
                string dateStart = tb_DateStart.Text;
                string dateEnd = tb_DateEnd.Text;
                string itemNo = tb_ItemNo.Text;
                string itemDesc = tb_ItemDesc.Text;
                // A customer value of "0" means no customer filter; the reset at the end sets the
                // dropdown back to "0".
                string custid = dd_Customer.SelectedItem.Value;
                int numLoanID;
                string strLoanID = txtLoanInvoice.Text;
                // A loan ID that is not a whole number shows an alert and returns before any query
                // or grid is changed.
                if (txtLoanInvoice.Text.Length > 0)
                {
                    if (Int32.TryParse(strLoanID, out numLoanID))
                        Int32.Parse(txtLoanInvoice.Text);

                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter valid Production Order Number');", true);
                        return;
                    }
                }

                //base loan header sql
                string baseLoanHeaderSQL = "SELECT DISTINCT H.ID,H.Notes, H.LoanDate, Tbl_Warehouse.Location as 'Warehouse', Tbl_Employees.FirstName + ' ' + Tbl_Employees.LastName as 'LoanBy', Tbl_Customers.FirstName + ' ' + Tbl_Customers.LastName as 'Customer' FROM Tbl_Customers,Tbl_Warehouse,Tbl_Employees,Tbl_LoanHeader H LEFT JOIN Tbl_LoanDetail D ON H.ID=D.HeaderID where Tbl_Warehouse.ID=H.WarehouseID and Tbl_Employees.ID=H.EmployeeID and Tbl_Customers.ID=H.CustomerID";


                string sqlFilter = "";


                // Parameters are cleared so that earlier searches' parameters do not stay on the
                // data source.
                SQL_LoanHeader.SelectParameters.Clear();
                if (strLoanID.Length > 0)
                {
                    sqlFilter += " AND (H.ID = @LoanID)";
                    SQL_LoanHeader.SelectParameters.Add("LoanID", strLoanID);
                }
                // Both dates give a BETWEEN range, only a start date gives ">=" and only an end
                // date gives "<="; the two one-sided cases reuse the parameter name LoanDate.
                if (dateStart.Length > 0 && dateEnd.Length > 0)
                {
                    sqlFilter += " AND (H.LoanDate BETWEEN @dateStart AND @dateEnd)";
                    SQL_LoanHeader.SelectParameters.Add("dateStart", dateStart);
                    SQL_LoanHeader.SelectParameters.Add("dateEnd", dateEnd);
                }
                else if (dateStart.Length > 0 && dateEnd.Length == 0)
                {
                    sqlFilter += " AND (H.LoanDate >= @LoanDate)";
                    SQL_LoanHeader.SelectParameters.Add("LoanDate", dateStart);
                }
                else if (dateStart.Length == 0 && dateEnd.Length > 0)
                {
                    sqlFilter += " AND (H.LoanDate <= @LoanDate)";
                    SQL_LoanHeader.SelectParameters.Add("LoanDate", dateEnd);
                }

                if (lb_Warehouse.GetSelectedIndices().Length > 0)
                {
                    string getIDlist = "";
                    List<string> listWHid = new List<string>();

                    // Each selected item gets a numbered parameter; for example, two selected
                    // warehouses add whID0 and whID1 and produce "AND ( WarehouseID IN (@whID0,
                    // @whID1) )".
                    foreach (ListItem item in lb_Warehouse.Items)
                    {
                        if (item.Selected)
                        {
                            string paramName = "whID" + listWHid.Count;
                            listWHid.Add("@" + paramName);
                            SQL_LoanHeader.SelectParameters.Add(paramName, item.Value);
                        }
                    }

                    if (listWHid.Count > 1)
                    { 
                        getIDlist = string.Join(", ", listWHid);
                        sqlFilter += string.Format(" AND ( WarehouseID IN ({0}) )", getIDlist);                     
                    }
                    else
                    {
                        // With one selection the list holds just "@whID0", giving "IN (@whID0)".
                        sqlFilter += string.Format(" AND (WarehouseID IN ({0}) )", listWHid[0].ToString());
                    }
                }

                if (lb_Employees.GetSelectedIndices().Length > 0)
                {
                    string getIDlist = "";
                    List<string> listEmpid = new List<string>();

                    foreach (ListItem item in lb_Employees.Items)
                    {
                        if (item.Selected)
                        {
                            // Employee selections use the same numbering scheme with the prefix
                            // empID.
                            string paramName = "empID" + listEmpid.Count;
                            listEmpid.Add("@" + paramName);
                            SQL_LoanHeader.SelectParameters.Add(paramName, item.Value);
                        }
                    }

                    if (listEmpid.Count > 1)
                    {
                        getIDlist = string.Join(", ", listEmpid);
                        sqlFilter += string.Format(" AND ( EmployeeID IN ({0}) )", getIDlist);
                    }
                    else
                    {
                        sqlFilter += string.Format(" AND (EmployeeID IN ({0}) )", listEmpid[0].ToString());
                    }
                }
            
                if (itemNo.Length > 0)
                {
                    // The wildcards are concatenated in SQL around the parameter, so the item
                    // number matches anywhere in the detail code.
                    sqlFilter += " AND (D.Code LIKE '%' + @itemNo + '%')";
                    SQL_LoanHeader.SelectParameters.Add("itemNo", itemNo);
                }
                if (itemDesc.Length > 0)
                {
                    sqlFilter += " AND (D.ItemDesc LIKE '%' + @itemDesc + '%')";
                    SQL_LoanHeader.SelectParameters.Add("itemDesc", itemDesc);
                }

                if (custid != "0")
                {
                    sqlFilter += " AND (H.CustomerID = @custid)";
                    SQL_LoanHeader.SelectParameters.Add("custid", custid);
                }
                             

                SQL_LoanHeader.SelectCommand = baseLoanHeaderSQL + sqlFilter;
                LoanHeaderGrid.DataSourceID = "SQL_LoanHeader";
                LoanHeaderGrid.DataBind();

                // save select command for paging/sorting
                this.ViewState["currentHeaderSelectCommand"] = baseLoanHeaderSQL + sqlFilter;


                // The filters are cleared after binding, so the grid keeps the results while the
                // form is ready for a new search.
                tb_DateStart.Text = string.Empty;
                tb_DateEnd.Text = string.Empty;
                tb_ItemNo.Text = string.Empty;
                tb_ItemDesc.Text = string.Empty;
                lb_Warehouse.ClearSelection();
                lb_Employees.ClearSelection();
                dd_Customer.SelectedValue = "0";
                
                txtLoanInvoice.Text = "";
            }
            catch (FormatException ex)
            {
                Trace.Write("Error", "**Format Exception  in  btn_Search_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Check values Entered');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btn_Search_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Searching');", true);
            }
        }

        /// <summary>
        /// For Edit, CommandArgument is the row index on the current page, and it is mapped through
        /// DataKeys to the loan ID passed to NewLoan.aspx.
        /// </summary>
        protected void LoanHeaderGrid_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Edit")
            {
                string command = e.CommandArgument.ToString();
                int actRow = int.Parse(command);
                GridViewRow row = LoanHeaderGrid.Rows[actRow];
                int actId = System.Convert.ToInt32(this.LoanHeaderGrid.DataKeys[row.RowIndex].Value);

                // Redirect without a second argument ends the response, so the rebind below runs
                // only for other commands.
                Response.Redirect("NewLoan.aspx?ID=" + actId);
            }
            else
            {
                // For other commands the saved search text is restored if the command is empty, so
                // the rebind shows the same results.
                if (SQL_LoanHeader.SelectCommand == "")
                {
                    SQL_LoanHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
                }
            }

            LoanHeaderGrid.DataSourceID = "SQL_LoanHeader";
            LoanHeaderGrid.DataBind();
        }




    }
}
