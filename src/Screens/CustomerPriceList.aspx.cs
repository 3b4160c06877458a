/*
 * Lets a customer sign in and search in-use products, showing each product with the price column
 * assigned to that customer. Signing in looks up the customer and stores their name, ID, user
 * name, price column and an order ID of -1 in Session, then enables the search and order controls.
 * A search builds a SELECT from that price column plus optional code and description filters,
 * binds it to the grid through the SqlDataSource, and keeps the SQL text in ViewState and Session.
 * Sorting and paging reuse the ViewState text, and a later fresh visit reruns the saved search
 * from Session.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace PelneTo.Screens
{
    public partial class CustomerPriceList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request sets up the controls; on postbacks they keep their state
            // through view state.
            if (!IsPostBack)
            {
                // Seeds the value GetSortDirection compares against, so the first ascending sort
                // comes out as "asc".
                ViewState["SortDir"] = "";

                // isValidUser sets both keys together; without them the search and order controls
                // stay disabled and no price column is kept.
                if (Session["CurrentCustomer"] == null || Session["CustomerID"] == null)
                {
                    txtCode.Enabled = false;
                    txtDescription.Enabled = false;
                    btn_GetPriceList.Enabled = false;
                    btnOrderHistory.Enabled = false;
                    btnCurrentOrder.Enabled = false;
                    hiddenPriceList.Value = "";
                }
                else //user found
                {
                    // Session holds the user name but not the password, so the password box is
                    // disabled rather than refilled.
                    tb_UserName.Text = Session["UserName"].ToString();
                    tb_Password.Enabled = false;

                    if (Session["CurrentCode"] != null)
                    {
                        txtCode.Text = Session["CurrentCode"].ToString();
                    }

                    if (Session["Description"] != null)
                    {
                        txtDescription.Text = Session["Description"].ToString();
                    }

                    // The hidden field carries the price column name across postbacks, and
                    // GetPriceList reads it from there, not from Session.
                    if (Session["PriceList"] != null)
                    {
                        hiddenPriceList.Value = Session["PriceList"].ToString();
                    }

                    // A fresh visit with saved search text reruns the search, so the grid shows
                    // the same results again.
                    if (Session["CurrentCode"] != null || Session["Description"] != null)
                    {
                        GetPriceList(); //to keep the DataGrid from having a postback after search, then page change
                    }
                }
            }
        }

        protected void LogOut_Click(object sender, EventArgs e)
        {
            // Clearing Session drops every customer key, so the redirected request takes the
            // logged-out branch of Page_Load.
            Session.Clear();
            Response.Redirect("CustomerPriceList.aspx");
        }

        protected void btn_LogIn_Click(object sender, EventArgs e)
        {
            // Any non-empty text passes these two checks; only the database lookup decides whether
            // the pair matches.
            if (tb_UserName.Text.Length > 0)
            {
                if (tb_Password.Text.Length > 0)
                {
                    // Session is cleared before the lookup, so a failed attempt leaves the visitor
                    // logged out even if someone was signed in before.
                    Session.Clear();
                    //Check user
                    if (isValidUser(tb_UserName.Text, tb_Password.Text))
                    {
                        //user authenticated
                        txtCode.Enabled = true;
                        txtCode.Focus();
                        txtDescription.Enabled = true;
                        btn_GetPriceList.Enabled = true;
                        btnOrderHistory.Enabled = true;
                        btnCurrentOrder.Enabled = true;
                        //disable username/password
                        tb_UserName.Enabled = false;
                        tb_Password.Enabled = false;
                        btn_LogIn.Enabled = false;

                        form1.DefaultButton = "btn_GetPriceList"; // allow enter from code and description fields
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('User Name or Password is incorrect.');", true);
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Password not long enough.');", true);
                }
            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: User Name not long enough.');", true);
            }

        }

        /// <summary>
        /// Finds the first customer whose user name and password both equal the given text. On a
        /// match it fills the Session keys that Page_Load reads, copies the price column into the
        /// hidden field and returns true. Any exception is logged to trace and Elmah, shown as the
        /// same alert as a wrong password, and returns false.
        /// </summary>
        protected bool isValidUser(string user, string pass)
        {
            try
            {
                using (Entities1 context = new Entities1())
                {
                    Customer TheUser;

                    TheUser = context.Customers.FirstOrDefault(i => i.UserName == user && i.Password == pass);
                    if (TheUser != null)
                    {
                        Session["CurrentCustomer"] = TheUser.FirstName + " " + TheUser.LastName;
                        Session["CustomerID"] = TheUser.ID;
                        Session["UserName"] = user;
                        Session["PriceList"] = TheUser.PriceList;
                        // -1 is the starting order ID stored for each new sign-in.
                        Session["OrderID"] = -1;
                        hiddenPriceList.Value = TheUser.PriceList;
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

        protected void btn_GetPriceList_Click(object sender, EventArgs e)
        {
            GetPriceList();
        }

        /// <summary>
        /// Builds and binds the product query. The price column name becomes part of the SQL text,
        /// and only the six names listed are accepted. Any other value, including the empty one
        /// left by a logged-out load, shows an alert and leaves the grid unchanged.
        /// </summary>
        private void GetPriceList()
        {
            string sPriceColumn = "";

            try
            {
                if (hiddenPriceList.Value != null)
                {
                    sPriceColumn = hiddenPriceList.Value;
                }

                if (sPriceColumn == "WholesalePrice" || sPriceColumn == "RetailPrice" || sPriceColumn == "ConsignmentPrice" || sPriceColumn == "PriceList1" || sPriceColumn == "PriceList2" || sPriceColumn == "PriceList3")
                {
                    string sCode = txtCode.Text;
                    string sProdDescription = txtDescription.Text;
                    SQL_Products.SelectParameters.Clear();
                    // The chosen column is aliased as Price, so the grid always has one Price
                    // column. For example, RetailPrice gives "...,Weight,RetailPrice as Price from
                    // Tbl_Products".
                    string sCommandBase = "select ID,Code,Picture,Description,Measure,Weight," + sPriceColumn + " as Price from Tbl_Products";
                    string sCommandFilter = " WHERE ( ID > 0 ) AND (Status='InUse') ";

                    // Typed text goes in as a parameter, not into the SQL text. The trailing '%'
                    // makes it a starts-with match, so code AB finds AB100 but not XAB. Blank
                    // boxes add no filter, so an empty search lists every in-use product.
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

                    // Session keeps the query and terms so Page_Load can restore the search on a
                    // later visit. ViewState keeps the query for sorting and paging on postbacks.
                    Session["currentCommand"] = scommand;
                    Session["CurrentCode"] = sCode;
                    Session["Description"] = sProdDescription;

                    ViewState["currentSelectCommand"] = scommand;
                    SQL_Products.SelectCommand = scommand;

                    //bind grid
                    ProductsGrid.DataSourceID = "SQL_Products";
                    ProductsGrid.DataBind();
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Price information not available');", true);
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  GetPriceList()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error getting Price Information');", true);
            }
        }
        /// <summary>
        /// Only one word of letters, digits or underscores is accepted, because the sort expression
        /// is appended to the SQL text; anything else returns without rebinding. Each sort starts
        /// from the stored query, which has no ORDER BY, so a new sort replaces the last one
        /// instead of stacking.
        /// </summary>
        protected void ProductsGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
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
        /// Turns repeated ascending requests into a toggle, using ViewState["SortDir"]. Starting
        /// from "", an ascending request gives "asc". The next ascending request finds "asc" stored
        /// and gives "desc", and the one after that gives "asc" again. A descending request always
        /// gives "desc".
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
        }

        /// <summary>
        /// The clicked button's naming container is its grid row, whose index picks the product ID
        /// from the grid's DataKeys. That ID goes to the order form in the query string.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            Button theLink = (Button)sender;
            GridViewRow myrow = (GridViewRow)theLink.NamingContainer;

            int iProdID = int.Parse(ProductsGrid.DataKeys[myrow.RowIndex].Value.ToString());
            Response.Redirect("CustomerOrderForm.aspx?ID=" + iProdID.ToString());

        }

        protected void btnOrderHistory_Click(object sender, EventArgs e)
        {
            Response.Redirect("CustomerOrderHistory.aspx");
        }

        /// <summary>
        /// Rebinds from the stored query text, which does not include the ORDER BY that sorting
        /// adds.
        /// </summary>
        protected void ProductsGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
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
        /// <summary>
        /// Opens the order form with ID -1 instead of a product ID.
        /// </summary>
        protected void btnCurrentOrder_Click(object sender, EventArgs e)
        {
            Response.Redirect("CustomerOrderForm.aspx?ID=-1");
        }


    }
}
