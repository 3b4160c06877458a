/*
 * Lists customers in a grid fed by the SQL_Contacts data source, filtered by optional first and
 * last name. Search_Click builds a parameterized SELECT and keeps its text in
 * ViewState["currentCommand"]. Page_Load, sorting, paging and row commands put that text back on
 * the data source before rebinding, so each postback shows the last search. Sorting appends an
 * ORDER BY checked against the grid's own columns, with the direction tracked in
 * ViewState["SortDir"]. The edit and add buttons hand off to the contact editor by query string,
 * and GetAddress formats one address for display.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using System.Data;
using System.Web.Security;

namespace PelneTo.Screens
{
    public partial class Contacts : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["CurrentUserID"] == null)
            {
                // User is not logged in, redirect to login page
                Response.Redirect("Login.aspx", true);
            }

            // SortDir starts as an empty string so GetSortDirection can call ToString on it. On
            // postbacks, a data source that has command text gets the saved search back, and one
            // without is just attached to the grid.
            if (this.Page.IsPostBack == false)
            {
                ViewState["SortDir"] = "";
            }
            else
            {
                if (SQL_Contacts.SelectCommand != "")
                {
                    SQL_Contacts.SelectCommand = ViewState["currentCommand"].ToString();
                }
                else
                {
                    CustomersGrid.DataSourceID = "SQL_Contacts";
                }
            }
        }

        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }
        protected void AddNew_Click(object sender, EventArgs e)
        {
            Response.Redirect("NewEditContact.aspx?ID=-1", false);
        }

        protected void Search_Click(object sender, EventArgs e)
        {
            string firstname = tb_FirstName.Text.ToString();
            string lastname = tb_LastName.Text.ToString();

            // The WHERE clause starts with ID > 0 so each filter can be appended with AND. With
            // first name "an" and no last name, the command ends in WHERE ( ID > 0 ) AND (
            // FirstName LIKE '%' + @FirstName + '%' ), and the text goes in as the FirstName
            // parameter rather than into the SQL.
            string strCommand = "SELECT ID,FirstName,LastName,UserName,Password,Email,Phone,Mobile,Fax,Company,"
                + "Website,Notes,IsWholeSaleCustomer,IsRetailCustomer,PriceList FROM Tbl_Customers";
            string strWhere = " WHERE ( ID > 0 )";

            // Parameters from the previous search are removed so only the filters used now are
            // bound.
            SQL_Contacts.SelectParameters.Clear();

            if (firstname.Length > 0)
            {
                strWhere += " AND ( FirstName LIKE '%' + @FirstName + '%' )";
                SQL_Contacts.SelectParameters.Add("FirstName", firstname);
            }
            if (lastname.Length > 0)
            {
                strWhere += " AND ( LastName LIKE '%' + @LastName + '%' )";
                SQL_Contacts.SelectParameters.Add("LastName", lastname);
            }

            SQL_Contacts.SelectCommand = strCommand + strWhere;
            CustomersGrid.DataSourceID = "SQL_Contacts";
            CustomersGrid.DataBind();

            tb_FirstName.Text = string.Empty;
            tb_LastName.Text = string.Empty;

            // The saved text has no ORDER BY; sorting appends one to a copy each time.
            ViewState["currentCommand"] = strCommand + strWhere;

        }
        protected void CustomersGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            // The sort expression is concatenated into the SQL text, so any expression not
            // declared on one of the grid's columns cancels the sort.
            if (!CustomersGrid.Columns.Cast<DataControlField>().Any(c => c.SortExpression == e.SortExpression))
            {
                e.Cancel = true;
                return;
            }
            SQL_Contacts.SelectCommand = ViewState["currentCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetSortDirection(e.SortDirection);
            CustomersGrid.DataSourceID = "SQL_Contacts";
            CustomersGrid.DataBind();
        }

        /// <summary>
        /// Turns the grid's requested direction into SQL and toggles repeated ascending requests.
        /// With SortDir "", an ascending request gives "asc"; the next ascending request sees "asc"
        /// and gives "desc"; the one after gives "asc" again. A descending request always gives
        /// "desc". The result is stored for the next call.
        /// </summary>
        private string GetSortDirection(SortDirection sSortDirCmd)
        {
            string sSortDirCmdRet;
            if (sSortDirCmd == SortDirection.Ascending)
            {
                sSortDirCmdRet = "asc";
                if (sSortDirCmdRet == ViewState["SortDir"].ToString()) sSortDirCmdRet = "desc";
            }
            else
            {
                sSortDirCmdRet = "desc";
            }
            ViewState["SortDir"] = sSortDirCmdRet;
            return sSortDirCmdRet;
        }
        protected void CustomersGrid_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

            // Only shows the alert; nothing in this handler removes a row.
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Contact Deleted');", true);


        }
        protected void CustomersGrid_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Restores the saved command only when the data source has none, then rebinds.
            if (SQL_Contacts.SelectCommand == "")
            {
                SQL_Contacts.SelectCommand = ViewState["currentCommand"].ToString();
            }
            CustomersGrid.DataSourceID = "SQL_Contacts";
            CustomersGrid.DataBind();
        }
        protected void btnEdit_Click(object sender, EventArgs e)
        {

            Button btnEdit = (Button)sender;
            // The clicked button's naming container is its grid row, whose index selects that
            // row's data key, the customer ID.
            GridViewRow currentRow = (GridViewRow)btnEdit.NamingContainer;
            int customerID = int.Parse(CustomersGrid.DataKeys[currentRow.RowIndex].Value.ToString());

            // Passing false lets the page finish instead of ending the response.
            Response.Redirect("NewEditContact.aspx?ID=" + customerID, false);
        }
        /// <summary>
        /// Takes object arguments so it can receive bound values, and an empty ID becomes customer
        /// 0. First throws when the customer has no address of that type, which lands in the catch
        /// and yields an empty string. Parts are joined with single spaces, and a null part becomes
        /// empty, leaving a doubled space.
        /// </summary>
        protected string GetAddress(object ID, object type)
        {
            string retAdress = "";
            int customerID = 0;
            string addresstype = "";

            try
            {
                if (ID.ToString() != String.Empty)
                    customerID = int.Parse(ID.ToString());

                addresstype = type.ToString();

                using (Entities1 _dbContext = new Entities1())
                {
                    Addresses address = _dbContext.Addresses.First(a => a.CustomerID == customerID && a.AddressType == addresstype);

                    retAdress = address.AddressLine1 + " " + address.AddressLine2 + " " + address.City + " " + address.State + " " + address.Zipcode + " " + address.Country;

                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  GetAddress()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Getting Address');", true);
                return "";
            }
            return retAdress;
        }

        /// <summary>
        /// Sets each cell's tooltip to the header text of the column at the same index, so the
        /// row's cells must line up with the Columns collection.
        /// </summary>
        protected void CustomersGrid_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].ToolTip = CustomersGrid.Columns[i].HeaderText;
            }
        }

        protected void CustomersGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // Reapplies the saved search text before moving to the requested page and
                // rebinding.
                SQL_Contacts.SelectCommand = ViewState["currentCommand"].ToString();
                CustomersGrid.PageIndex = e.NewPageIndex;
                CustomersGrid.DataSourceID = "SQL_Contacts";
                CustomersGrid.DataBind();
            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  CustomersGrid_PageIndexChanging()** " + ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Customers List');", true);

            }
        }


    }
}
