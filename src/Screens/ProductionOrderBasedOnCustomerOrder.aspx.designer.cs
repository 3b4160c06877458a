namespace PelneTo.Screens
{
    public partial class ProductionOrderBasedOnCustomerOrder
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Button toLanding;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.DropDownList DDWarehouse;

        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSourceWarehouse;

        protected global::System.Web.UI.WebControls.Button btnGetItemsToOrder;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

        protected global::System.Web.UI.WebControls.GridView OrderVsInventoryGrid;

        protected global::System.Web.UI.WebControls.Button btnMakeProductionOrder;

        protected global::System.Web.UI.WebControls.HiddenField hiddenProductionOrderHeaderID;

        protected global::System.Web.UI.WebControls.Label LblProductionOrderStatus;
    }
}
