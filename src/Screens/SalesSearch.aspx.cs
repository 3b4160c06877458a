/*
 * Searches sale detail lines and shows them in a paged, sortable grid with totals in the footer.
 * Page_Load sends requests without a session user ID to the login page. On postbacks it restores
 * the last query text from view state into the data source. Search_Click builds a parameterized
 * SELECT from the filter controls, binds the grid and saves that text under
 * currentDetailSelectCommand, so paging and sorting re-run the same search. Sorting adds an ORDER
 * BY only for expressions that belong to a grid column. Every bind ends in GetSum, which writes
 * the amount and quantity totals into the footer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
namespace PelneTo.Screens
{
    public partial class SalesSearch : System.Web.UI.Page
    {
        System.Data.DataTable dt;

        protected void Page_Load(object sender, EventArgs e)
        {
         
            // Passing true to Redirect ends the response, so the rest of the page does not run for
            // these requests.
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }

             if (Page.IsPostBack == true)
             {
                  // When the data source already has a command, it is replaced with the text
                  // Search_Click last stored, so this branch depends on a search having run first.
                  if (SQL_SaleDetail.SelectCommand != "")
                  {
                      SQL_SaleDetail.SelectCommand = ViewState["currentDetailSelectCommand"].ToString();

                  }
                 else
                  {
                      SaleDetailGrid.DataSourceID = "SQL_SaleDetail";
                  }
               

             }
             else
             {
           
                 // Seeds the key that GetDetailSortDirection reads with ToString; the empty value
                 // means the first ascending sort stays ascending.
                 ViewState["DetailSortDir"] = "";
             }

        }

        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        protected void Search_Click(object sender, EventArgs e)
        {

            try
            {
                //This variable stores the starting date

                string dateSt = tb_DateStart.Text;

                //This variable stores the end date data
                string dateEn = tb_DateEnd.Text;

                //Item's code
                string itemNum = tb_ItemNo.Text;

                //Item's description
                string itemDesc = tb_ItemDesc.Text;

                //DropDownList value. It is the ID of the Customer selected
                string selectedCustomer = dd_Customer.SelectedItem.Value;

                //DropDownList value. It is the ID of the Warehouse selected
                string selectedWarehouse = DD_Warehouse.SelectedItem.Value;

                //DropDownList value. It is the ID of the Employee selected
                string selectedEmployee = DD_Employees.SelectedItem.Value;

                //Integer variable
                int invoiceNum;

                //Integer variable to store the Invoice number selected
                int invoiceNo = 0;


                // Each filter below adds its own parameter, so clearing first stops parameters
                // from an earlier search from carrying over.
                SQL_SaleDetail.SelectParameters.Clear();

                //select command 

                string CMD_SQLSaleDetailToSearch = "Select H.ID,H.SaleDate,H.ChequeNumber,H.ReceivedDate,H.WarehouseID,W.Location,H.EmployeeID,  E.FirstName + ' ' + E.LastName as 'Employee',  H.CustomerID,  C.FirstName + ' ' + C.LastName as 'Customer',  D.HeaderID,D.Code,D.ItemDesc,D.ItemQuantity,D.UnitCost,D.TotalCost  from Tbl_SaleDetail D left join Tbl_SaleHeader H on D.HeaderID=H.ID  left join Tbl_Warehouse W on H.WarehouseID = W.ID  left join Tbl_Employees E on H.EmployeeID = E.ID  left join Tbl_Customers C on H.CustomerID = C.ID  where D.HeaderID > 0 ";
                string WHERE_SQLSaleDetailToSearch = " and D.HeaderID in (Select Id from Tbl_SaleHeader where ID>0 ";
                
           
                if (txtInvoice.Text.Length > 0)
                {

                    // Text that does not parse, such as "12a", shows an alert and returns before
                    // the grid or the stored command changes.
                    if (int.TryParse(txtInvoice.Text, out invoiceNum))
                    {
                        //invoice
                        invoiceNo = int.Parse(txtInvoice.Text);
                        
                        CMD_SQLSaleDetailToSearch += "and HeaderID in (@invoice)";
                        SQL_SaleDetail.SelectParameters.Add("invoice", invoiceNo.ToString());
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter valid Invoice Number');", true);
                        return;

                    }
                }

                // Code and description match anywhere in the value, so "AB" matches a code such as
                // "XAB1".
                if (itemNum.Length > 0)
                {
                    // productCode
                    CMD_SQLSaleDetailToSearch += "and Code like '%' + @productCode + '%' ";

                    SQL_SaleDetail.SelectParameters.Add("productCode", itemNum); }

                if (itemDesc.Length > 0)
                {
                    //Description
                    CMD_SQLSaleDetailToSearch += "and ItemDesc like '%' + @Description + '%' ";
                    SQL_SaleDetail.SelectParameters.Add("Description", itemDesc);   }

                // When both dates are given, the end text gets the time 23:59:59.997 appended so
                // that sales at any time on that last day are included. This is the last value SQL
                // Server datetime can hold before midnight.
                if (dateSt.Length > 0 && dateEn.Length > 0)
                {
                    //Date Range
                    WHERE_SQLSaleDetailToSearch += " AND (SaleDate Between @date_Start AND @date_End)";
                    SQL_SaleDetail.SelectParameters.Add("date_Start", dateSt);
                    SQL_SaleDetail.SelectParameters.Add("date_End", dateEn + " 23:59:59.997");

                }




                else if (dateSt.Length > 0 && dateEn.Length == 0)
                {
                    //Startin date
                    WHERE_SQLSaleDetailToSearch += " AND (SaleDate >= @saleDate)";
                    // The start-only and end-only branches both use the name saleDate; they
                    // exclude each other, so the name is added only once.
                    SQL_SaleDetail.SelectParameters.Add("saleDate", dateSt);
                }

                else if (dateSt.Length == 0 && dateEn.Length > 0)
                {
                    //Ending date
                    WHERE_SQLSaleDetailToSearch += " AND (SaleDate <= @saleDate)";
                    SQL_SaleDetail.SelectParameters.Add("saleDate", dateEn + " 23:59:59.997");
                }


                // An empty value or "0" from a drop-down list means no filter on that field.
                if (selectedCustomer.Length > 0 && selectedCustomer != "0")
                {
                    //Customer
                    WHERE_SQLSaleDetailToSearch += " AND (CustomerID = @customer_id)";

                    SQL_SaleDetail.SelectParameters.Add("customer_id", selectedCustomer);
               
                }      


                 if (selectedWarehouse.Length > 0 && selectedWarehouse != "0")
                {
                    //Warehouse
                    WHERE_SQLSaleDetailToSearch += " AND (WarehouseID = @warehouse_id)";
                    SQL_SaleDetail.SelectParameters.Add("warehouse_id", selectedWarehouse);


                }

                 if (selectedEmployee.Length > 0 && selectedEmployee != "0")
                 {
                     //Employee
                     WHERE_SQLSaleDetailToSearch += " AND (EmployeeID = @employee_id)";

                    SQL_SaleDetail.SelectParameters.Add("employee_id", selectedEmployee);
                }

                WHERE_SQLSaleDetailToSearch += ")";
                // Joins the detail filters with the closed header subquery to make the final
                // command.
                SQL_SaleDetail.SelectCommand = CMD_SQLSaleDetailToSearch + WHERE_SQLSaleDetailToSearch;
               
                SaleDetailGrid.DataSourceID = "SQL_SaleDetail";
                SaleDetailGrid.DataBind();
                // DataBind also raises SaleDetailGrid_DataBound, which calls GetSum as well.
                GetSum();

                // Paging, sorting and later postbacks all rebuild from this stored text.
                ViewState["currentDetailSelectCommand"] = CMD_SQLSaleDetailToSearch + WHERE_SQLSaleDetailToSearch;
                // The filter inputs are reset after the search, but the customer list and the
                // invoice box keep their values.
                tb_DateStart.Text = string.Empty;
                tb_DateEnd.Text = string.Empty;
                tb_ItemNo.Text = string.Empty;
                tb_ItemDesc.Text = string.Empty;
                DD_Warehouse.SelectedValue = "0";
                DD_Employees.SelectedValue = "0";

               
            
            }
            catch (FormatException fEx)
            {
                // A FormatException can come from the decimal or int parsing in GetSum during the
                // bind.
                Trace.Write("Error", "**FormatException  in  Search_Click()**", fEx);
                Elmah.ErrorSignal.FromCurrentContext().Raise(fEx);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Enter Valid Criteria for Search ');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  Search_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Get Sales Details');", true);
            }
        }


        /// <summary>
        /// Sums cell 10 (amount) and cell 8 (quantity) over GridView.Rows, which holds only the
        /// current page. For rows of 10.50 ×2 and 4.25 ×3, the footer shows "$14.75" and "5".
        /// </summary>
        private void GetSum()
        {
            decimal totals = 0.0m;
            int totQty = 0;

            if (SaleDetailGrid.Rows.Count > 0)
            {
                for (int i = 0; i < SaleDetailGrid.Rows.Count; i++)
                {

                    // Empty cells are skipped. Any other text must parse, or the exception reaches
                    // the caller.
                    if (SaleDetailGrid.Rows[i].Cells[10].Text != String.Empty)
                    {
                        totals += decimal.Parse(SaleDetailGrid.Rows[i].Cells[10].Text);
                    }

                    if (SaleDetailGrid.Rows[i].Cells[8].Text != String.Empty)
                    {
                        totQty += int.Parse(SaleDetailGrid.Rows[i].Cells[8].Text);
                    }

                }

                SaleDetailGrid.FooterRow.Cells[10].Text = "$"+totals.ToString();
                SaleDetailGrid.FooterRow.Cells[8].Text = totQty.ToString();

            }
        }


        #region After Sorting

        /// <summary>
        /// Returns "desc" when ascending is requested and the last stored direction was "asc";
        /// otherwise it returns the requested direction. Starting from "", repeated ascending
        /// requests give asc, desc, asc. A single stored value covers all columns.
        /// </summary>
        private string GetDetailSortDirection(SortDirection sSortDirCmd)
        {
            string sNewSortDirCmd;

            if (sSortDirCmd == SortDirection.Ascending)
            {
                sNewSortDirCmd = "asc";

                //While this is true toggle the sort direction
                if (sNewSortDirCmd == ViewState["DetailSortDir"].ToString())
                {
                    sNewSortDirCmd = "desc";
                }

            }

            else
            {
                sNewSortDirCmd = "desc";
            }

            //Save new sort direction
            ViewState["DetailSortDir"] = sNewSortDirCmd;

            return sNewSortDirCmd;
        }
        #endregion

        // Tooltip with the column header for each data cell of the sales detail grid
        protected void SaleDetailGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                for (int index = 0; index < e.Row.Cells.Count; index++)
                {

                    // Cell index i takes the header of grid column i, so cells and declared
                    // columns must line up.
                    e.Row.Cells[index].ToolTip = SaleDetailGrid.Columns[index].HeaderText;
                }
            }

        }

        /// <summary>
        /// A sort changes which rows are on the page, so the totals are computed again.
        /// </summary>
        protected void SaleDetailGrid_Sorted(object sender, EventArgs e)
        {
            //recalculate the total amount when header is sort
            GetSum();

        }
        /// <summary>
        /// Restores the stored command before changing the page, so the new page comes from the
        /// same search and filters.
        /// </summary>
        protected void SaleDetailGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {

                //Page Index Changing
                SQL_SaleDetail.SelectCommand = ViewState["currentDetailSelectCommand"].ToString();

                SaleDetailGrid.PageIndex = e.NewPageIndex;
                SaleDetailGrid.DataSourceID = "SQL_SaleDetail";
                SaleDetailGrid.DataBind();

            }
            catch (Exception ex)
            {

                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);

                Trace.Write("**Error in  SaleDetailGrid_PageIndexChanging()** " + ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Paging Sales List');", true);

            }
        }
        /// <summary>
        /// Needs an exact match with a non-empty SortExpression of a declared column.
        /// </summary>
        private bool IsGridSortExpression(string sortExpression)
        {
            foreach (DataControlField column in SaleDetailGrid.Columns)
            {
                if (!string.IsNullOrEmpty(column.SortExpression) && column.SortExpression == sortExpression)
                {
                    return true;
                }
            }
            return false;
        }

        protected void SaleDetailGrid_Sorting(object sender, GridViewSortEventArgs e)
        {

            // Any other expression cancels the sort, so only a column's own sort expression is
            // concatenated into the ORDER BY.
            if (!IsGridSortExpression(e.SortExpression))
            {
                e.Cancel = true;
                return;
            }

            // The ORDER BY goes on a copy of the stored text and the stored text stays the same,
            // so the next sort replaces this clause instead of adding a second one.
            SQL_SaleDetail.SelectCommand = ViewState["currentDetailSelectCommand"].ToString()
                    + " ORDER BY " + e.SortExpression + " " + GetDetailSortDirection(e.SortDirection);
            SaleDetailGrid.DataSourceID = "SQL_SaleDetail";

            SaleDetailGrid.DataBind();
        }

        /// <summary>
        /// Runs after every bind, including paging, so the footer always matches the rows shown.
        /// </summary>
        protected void SaleDetailGrid_DataBound(object sender, EventArgs e)
        {
            //recalculate the  total amounts everytime grid is binded
            GetSum();

        }
    }

}
