/*
 * Lets an employee sign in and search in-use products by code and description, without prices.
 * Signing in checks the employee table, stores the employee's name, ID and user name in Session,
 * and enables the search fields. A search builds the SELECT text and binds it to the grid through
 * the SqlDataSource. It keeps that text in ViewState for sorting and paging, and in Session along
 * with the search terms. The Session keys for the query and terms have the same names the customer
 * price list uses, and a fresh visit while signed in refills the boxes from them and reruns the
 * search.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PelneTo.Screens
{
    public partial class EmployeeProductList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request sets up the page; postbacks keep control state through view
            // state.
            if (!IsPostBack)
            {
                ViewState["SortDir"] = "";

                // isValidUser sets both keys together; without them the search fields stay
                // disabled.
                if (Session["CurrentEmployeeName"] == null || Session["EmployeeID"] == null)
                {
                    txtCode.Enabled = false;
                    txtDescription.Enabled = false;
                    btn_GetProducts.Enabled = false;
                }
                else //user found
                {
                    // Only the user name is kept in Session, so the password box is disabled
                    // rather than refilled.
                    tb_UserName.Text = Session["EmployeeUserName"].ToString();
                    tb_Password.Enabled = false;

                    if (Session["CurrentCode"] != null)
                    {
                        txtCode.Text = Session["CurrentCode"].ToString();
                    }

                    if (Session["Description"] != null)
                    {
                        txtDescription.Text = Session["Description"].ToString();
                    }
                    // Rerunning the saved search on a fresh visit brings back the same grid
                    // contents.
                    if (Session["CurrentCode"] != null || Session["Description"] != null)
                    {
                        GetProductsList(); //to keep the DataGrid from having a postback after search, then page change
                    }
                }
            }
        }

        protected void LogOut_Click(object sender, EventArgs e)
        {
            // Clearing Session drops the employee keys, so the redirected request loads with the
            // search disabled.
            Session.Clear();
            Response.Redirect("EmployeeProductList.aspx");
        }



        protected void btn_GetProducts_Click(object sender, EventArgs e)
        {
            GetProductsList();
        }

        /// <summary>
        /// Typed code and description go in as parameters. The trailing '%' makes each one a
        /// starts-with match, so code AB finds AB100 but not XAB. Blank boxes add no filter, so an
        /// empty search lists every in-use product. Any exception is logged to trace and Elmah and
        /// shown as an alert.
        /// </summary>
        private void GetProductsList()
        {
            try
            {
                string sCode = txtCode.Text;
                string sProdDescription = txtDescription.Text;
                SQL_Products.SelectParameters.Clear();
                string sCommandBase = "select ID,Code,Description,Measure,Weight from Tbl_Products";
                string sCommandFilter = " WHERE ( ID > 0 ) AND (Status='InUse') ";

                if (sCode.Length > 0)
                {
                    sCommandFilter += " AND ( Code LIKE +  @ProductCode  + '%' )";
                    SQL_Products.SelectParameters.Add("ProductCode", sCode);
                }

                if (sProdDescription.Length > 0)
                {
                    sCommandFilter += " AND ( Description LIKE + @ProductDescription + '%' )";
                    SQL_Products.SelectParameters.Add("ProductDescription", sProdDescription);
                }

                string scommand = sCommandBase + sCommandFilter;

                // Session keeps the query and terms for Page_Load on a later visit. ViewState
                // keeps the query for sorting and paging on postbacks.
                Session["currentCommand"] = scommand;
                Session["CurrentCode"] = sCode;
                Session["Description"] = sProdDescription;

                ViewState["currentSelectCommand"] = scommand;
                SQL_Products.SelectCommand = scommand;

                //bind grid
                ProductsGrid.DataSourceID = "SQL_Products";
                ProductsGrid.DataBind();
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btn_GetProducts_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Unable to Get Products List');", true);
            }
        }

        protected void btn_LogIn_Click(object sender, EventArgs e)
        {
            // Any non-empty text passes these checks; only the database lookup decides whether the
            // pair matches.
            if (tb_UserName.Text.Length > 0)
            {
                if (tb_Password.Text.Length > 0)
                {
                    // Session is cleared before the lookup, so a failed attempt leaves nobody
                    // signed in.
                    Session.Clear();
                    //Check user
                    if (isValidUser(tb_UserName.Text, tb_Password.Text))
                    {
                        //user authenticated
                        txtCode.Enabled = true;
                        txtCode.Focus();
                        txtDescription.Enabled = true;
                        btn_GetProducts.Enabled = true;
                        //disable username/password
                        tb_UserName.Enabled = false;
                        tb_Password.Enabled = false;
                        btn_LogIn.Enabled = false;

                        form1.DefaultButton = "btn_GetProducts"; // allow enter from code and description fields
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('User Name or Password is incorrect.');", true);
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please enter Password');", true);
                }
            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please enter Username');", true);
            }

        }

        /// <summary>
        /// Finds the first employee row whose user name and password both equal the given text, and
        /// on a match stores the keys Page_Load reads. An exception is logged, shown with the same
        /// alert as a wrong password, and returns false.
        /// </summary>
        protected bool isValidUser(string user, string pass)
        {
            try
            {
                using (Entities1 context = new Entities1())
                {
                    EmployeeTable TheUser;

                    TheUser = context.EmployeeTables.FirstOrDefault(i => i.UserName == user && i.Password == pass);
                    if (TheUser != null)
                    {
                        Session["CurrentEmployeeName"] = TheUser.FirstName + " " + TheUser.LastName;
                        Session["EmployeeID"] = TheUser.ID;
                        Session["EmployeeUserName"] = user;

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  isValidUser()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('User Name or Password is incorrect.');", true);
                return false;
            }
        }


        protected void ProductsGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Only one word of letters, digits or underscores is accepted, because it is appended
            // to the SQL text. Each sort starts from the stored query, which has no ORDER BY, so a
            // new sort replaces the previous one.
            if (!System.Text.RegularExpressions.Regex.IsMatch(e.SortExpression ?? "", @"^\w+$"))
            {
                return;
            }
            string sortCommand = ViewState["currentSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetSortDirection(e.SortDirection);
            SQL_Products.SelectCommand = sortCommand;
            ProductsGrid.DataSourceID = "SQL_Products";
            ProductsGrid.DataBind();
        }

        /// <summary>
        /// Ascending requests toggle through ViewState["SortDir"]. Starting from "", the first
        /// gives "asc" and the next gives "desc", then "asc" again. Descending always gives "desc".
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

        protected void ProductsGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Each cell's tooltip becomes the header text of the grid column at the same index,
            // for every row the grid binds.
            for (int i = 0; i < e.Row.Cells.Count; i++) //column names
            {
                e.Row.Cells[i].ToolTip = ProductsGrid.Columns[i].HeaderText;
            }
        }

        protected void ProductsGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // Rebinds from the stored query text, which does not include the ORDER BY that
                // sorting adds.
                SQL_Products.SelectCommand = this.ViewState["currentSelectCommand"].ToString();
                ProductsGrid.PageIndex = e.NewPageIndex;
                ProductsGrid.DataSourceID = "SQL_Products";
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
