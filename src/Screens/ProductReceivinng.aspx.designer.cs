namespace PelneTo.Screens
{
    public partial class ProductReceivinng
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button btn_Receive;
        protected global::System.Web.UI.WebControls.Button btnReceiveUsingPONumber;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tb_ID;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.DropDownList dd_Warehouse;
        protected global::System.Web.UI.WebControls.SqlDataSource sds_Warehouse;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.SqlDataSource sds_employee;
        protected global::System.Web.UI.WebControls.DropDownList ddEmployee;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox txtComment;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox txtItemCode;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.TextBox txtItemDesc;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox tb_ReceivedByDateStart;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox tb_ReceivedByDateEnd;
        protected global::System.Web.UI.WebControls.Button btn_Search;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_ReceivingHeader;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView ReceivingHeaderGrid;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_ReceivingDetail;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView ReceivingDetailGrid;
        protected global::System.Web.UI.WebControls.Button toInventory;
    }
}
