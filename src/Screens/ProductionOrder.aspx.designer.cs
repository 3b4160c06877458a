namespace PelneTo.Screens
{
    public partial class ProductionOrder
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button toLanding;
        protected global::System.Web.UI.WebControls.Button btnViewCustomerOrders;
        protected global::System.Web.UI.WebControls.Button btnAddProductionOrder;
        protected global::System.Web.UI.WebControls.Button btnMakeProductionOrderBasedOnCustomerOrders;
        protected global::System.Web.UI.WebControls.Button btnListOfProductionEntries;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtItemNo;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox txtProductionOrderNumber;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.DropDownList DDStatus;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox tb_RequestedBy;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_ProductionOrderHeader;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView ProductionHeaderGrid;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_ProductionOrderDetail;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView DetailsGrid;
        protected global::System.Web.UI.WebControls.Button btnExportToExcel;
    }
}
