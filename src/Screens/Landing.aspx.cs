/*
 * Serves as the signed-in home page, with buttons that redirect to the other screens and a log-out
 * button. It sends visitors without a user ID in session to the login page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PelneTo.Screens
{
    public partial class Landing : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
                if (Session["CurrentUserID"] == null)
                {
                    // Ending the response here stops any button handler from running for a visitor
                    // who is not signed in.
                    Response.Redirect("Login.aspx", true);
                }
               
        }

        protected void toContacts_Click(object sender, EventArgs e)
        {
            Response.Redirect("Contacts.aspx");
        }
        protected void LogOut_Click(object sender, EventArgs e)
        {
            // Clearing the session removes CurrentUserID, so every page that checks it will send
            // the user back to login.
            Session.Clear();
            Response.Redirect("Login.aspx");
        }

        protected void toEmployees_Click(object sender, EventArgs e)
        {
            Response.Redirect("Employee.aspx");
        }

        protected void toProducts_Click(object sender, EventArgs e)
        {
            Response.Redirect("Products.aspx");
        }

        protected void toSales_Click(object sender, EventArgs e)
        {
            Response.Redirect("SalesOrders.aspx");
        }

        protected void toInventory_Click(object sender, EventArgs e)
        {
            Response.Redirect("Inventory.aspx");
        }
        protected void toProductionOrders_Click(object sender, EventArgs e)
        {
            Response.Redirect("ProductionOrder.aspx");
        }
    }
}
