namespace PelneTo.Screens
{
    public partial class ReceiveUsingPONumber
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.DropDownList DDProductionOrderNumber;
        protected global::System.Web.UI.WebControls.SqlDataSource sds_productionordernumber;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.DropDownList dd_Warehouse;
        protected global::System.Web.UI.WebControls.SqlDataSource sds_Warehouse;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox txtReceiveDate;
        protected global::System.Web.UI.WebControls.Button btn_AddItem;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView DetailsGrid;
        protected global::System.Web.UI.WebControls.Button toBackToReceiving;
        protected global::System.Web.UI.WebControls.Button btnReceiveItems;
    }
}
