namespace PelneTo.Screens
{
    public partial class AddEditTransfer
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label fromWarehouse;

        protected global::System.Web.UI.WebControls.DropDownList dd_fromWarehouse;

        protected global::System.Web.UI.WebControls.SqlDataSource sds_Warehouse;

        protected global::System.Web.UI.WebControls.Label toWarehouse;

        protected global::System.Web.UI.WebControls.DropDownList dd_toWarehouse;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox tb_ItemCode;

        protected global::System.Web.UI.WebControls.Button btnLookup;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.TextBox tb_ItemDescription;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.TextBox tb_ItemQuantity;

        protected global::System.Web.UI.WebControls.Label Label5;

        protected global::System.Web.UI.WebControls.Button btnAdd;

        protected global::System.Web.UI.WebControls.Panel Panel2;

        protected global::System.Web.UI.WebControls.GridView DetailsGrid;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.TextBox tb_Comments;

        protected global::System.Web.UI.WebControls.HiddenField HiddenTransferCompleted;

        protected global::System.Web.UI.WebControls.Button btnCompletetransfer;

        protected global::System.Web.UI.WebControls.Button toTransfers;
    }
}
