namespace PelneTo.Screens
{
    public partial class CustomerPriceList
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TheBody;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button LogOut;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tb_UserName;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tb_Password;
        protected global::System.Web.UI.WebControls.Button btn_LogIn;
        protected global::System.Web.UI.WebControls.Button btnOrderHistory;
        protected global::System.Web.UI.WebControls.Button btnCurrentOrder;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox txtCode;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.HiddenField hiddenPriceList;
        protected global::System.Web.UI.WebControls.Button btn_GetPriceList;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_Products;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView ProductsGrid;
    }
}
