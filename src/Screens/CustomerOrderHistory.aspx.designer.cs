namespace PelneTo.Screens
{
    public partial class CustomerOrderHistory
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Button LogOut;

        protected global::System.Web.UI.WebControls.SqlDataSource SQL_OrderHeader;

        protected global::System.Web.UI.WebControls.Panel Panel2;

        protected global::System.Web.UI.WebControls.GridView OrderHeadersGrid;

        protected global::System.Web.UI.WebControls.SqlDataSource SQL_OrderDetail;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.GridView OrderDetailGrid;

        protected global::System.Web.UI.WebControls.Button btnToProductsList;
    }
}
