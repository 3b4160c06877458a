/*
 * Lists employees for a signed-in user and sends anyone without CurrentUserID in Session to the
 * login page. A search builds a SELECT on Tbl_Employees with optional contains-filters on first
 * name, last name and user name. It binds that SELECT to the grid through the SqlDataSource and
 * keeps the SQL text in ViewState under currentCommand. Sorting, paging and row commands rebuild
 * from that stored text. The add and edit buttons open the employee edit page with an ID in the
 * query string, -1 for a new employee.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PelneTo.Screens
{
    public partial class Employee : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["CurrentUserID"] == null)
            {
                // Passing true ends the request here, so nothing below runs for a visitor who is
                // not signed in.
                Response.Redirect("Login.aspx",true);
            }
            if (!this.Page.IsPostBack)
            {
                ViewState["SortDir"] = "";
            }
            else if (SQL_Employees.SelectCommand != "")
            {
                // On postbacks with a command already set, the command is replaced by the text
                // stored at the last search.
                SQL_Employees.SelectCommand = this.ViewState["currentCommand"].ToString();
            }
            else
            {
                EmployeesGrid.DataSourceID = "SQL_Employees";
            }
        }

        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        protected void AddNew_Click(object sender, EventArgs e)
        {
            // -1 is the ID this page passes for a new employee.
            Response.Redirect("NewEditEmployee.aspx?ID="+(-1));
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                //get search values
                string sFirst = tb_First.Text.ToString();
                string sLast = tb_Last.Text.ToString();
                string sUser = tb_User.Text.ToString();

                //build command
                SQL_Employees.SelectParameters.Clear();
                string sCommandBase = "SELECT ID, FirstName, LastName, UserName,Password,SalaryPerHour,IsAdmin FROM Tbl_Employees";
                string sCommandFilter = " WHERE (ID > 0)";

                // Each non-empty box adds a contains match, with '%' on both sides of the
                // parameter. For example, last name "son" matches Johnson and Dawson. Blank boxes
                // add nothing, so an empty search lists every employee with an ID above zero.
                if (sFirst.Length > 0)
                {
                    sCommandFilter += " AND ( FirstName LIKE '%' + @FirstName + '%' )";
                    SQL_Employees.SelectParameters.Add("FirstName", sFirst);
                }
                if (sLast.Length > 0)
                {
                    sCommandFilter += " AND ( LastName LIKE '%' + @LastName + '%' )";
                    SQL_Employees.SelectParameters.Add("LastName", sLast);
                }
                if (sUser.Length > 0)
                {
                    sCommandFilter += " AND ( UserName LIKE '%' + @UserName + '%' )";
                    SQL_Employees.SelectParameters.Add("UserName", sUser);
                }

                SQL_Employees.SelectCommand = sCommandBase + sCommandFilter;
                EmployeesGrid.DataSourceID = "SQL_Employees";
                EmployeesGrid.DataBind();

                // The boxes are emptied only after the grid is bound. The search itself stays in
                // ViewState.
                tb_First.Text = string.Empty;
                tb_Last.Text = string.Empty;
                tb_User.Text = string.Empty;

                // Stored without ORDER BY, so sorting can append one and paging can reuse the text
                // as it is.
                ViewState["currentCommand"] = sCommandBase + sCommandFilter;
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btnSearch_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Searching');", true);
            }
        }

        protected void EmployeesGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Only one word of letters, digits or underscores is accepted, because it is appended
            // to the SQL text. Otherwise the grid is left as it is.
            if (!System.Text.RegularExpressions.Regex.IsMatch(e.SortExpression ?? "", @"^\w+$"))
            {
                return;
            }
            string sortCommand = ViewState["currentCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetSortDirection(e.SortDirection);
            SQL_Employees.SelectCommand = sortCommand;
            EmployeesGrid.DataSourceID = "SQL_Employees";
            EmployeesGrid.DataBind();
        }

        /// <summary>
        /// Repeated ascending requests alternate "asc" and "desc" through ViewState["SortDir"].
        /// Starting from "", the first gives "asc" and the second gives "desc". A descending
        /// request always gives "desc".
        /// </summary>
        private string GetSortDirection(SortDirection sSortDirCmd)
        {
            string sNewSortDir;
            if (sSortDirCmd == SortDirection.Ascending)
            {
                sNewSortDir = "asc";
                if (sNewSortDir == ViewState["SortDir"].ToString())
                {
                    sNewSortDir = "desc";
                }
            }
            else
            {
                sNewSortDir = "desc";
            }
            ViewState["SortDir"] = sNewSortDir;
            return sNewSortDir;
        }

        protected void EmployeesGrid_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
        }

        protected void EmployeesGrid_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Any grid command rebinds the grid. The command is restored from ViewState when this
            // request has none set.
            if (SQL_Employees.SelectCommand == "")
            {
                SQL_Employees.SelectCommand = ViewState["currentCommand"].ToString();
            }
            EmployeesGrid.DataSourceID = "SQL_Employees";
            EmployeesGrid.DataBind();
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            Button theLink = (Button)sender;
            GridViewRow myrow = (GridViewRow)theLink.NamingContainer;

            int iPerID = int.Parse(EmployeesGrid.DataKeys[myrow.RowIndex].Value.ToString());
            // Passing false lets the request finish instead of ending it at once.
            Response.Redirect("NewEditEmployee.aspx?ID=" + iPerID.ToString(), false);
        }

        protected void EmployeesGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // Reuses the last search's text, without any ORDER BY added by sorting, before
                // moving to the new page.
                SQL_Employees.SelectCommand = this.ViewState["currentCommand"].ToString();
                EmployeesGrid.PageIndex = e.NewPageIndex;
                EmployeesGrid.DataSourceID = "SQL_Employees";
                EmployeesGrid.DataBind();
            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  EmployeesGrid_PageIndexChanging()** " + ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Employees List');", true);
            }
        }
        protected void EmployeesGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Each cell's tooltip becomes the header text of the grid column at the same index,
            // for every row the grid binds.
            for (int i = 0; i < e.Row.Cells.Count; i++) //column names
            {
                e.Row.Cells[i].ToolTip = EmployeesGrid.Columns[i].HeaderText;
            }
        }



    }
}
