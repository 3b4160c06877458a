namespace PelneTo.Screens
{
    public partial class Landing
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TheBody;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button LogOut;
        protected global::System.Web.UI.WebControls.Button toContacts;
        protected global::System.Web.UI.WebControls.Button toEmployees;
        protected global::System.Web.UI.WebControls.Button toProducts;
        protected global::System.Web.UI.WebControls.Button toSales;
        protected global::System.Web.UI.WebControls.Button toInventory;
        protected global::System.Web.UI.WebControls.Button toProductionOrders;
    }
}
