namespace PelneTo.Screens
{
    public partial class AddEditAdjustment
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.DropDownList dd_Warehouse;
        protected global::System.Web.UI.WebControls.SqlDataSource sds_Warehouse;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.TextBox tb_ItemNo;
        protected global::System.Web.UI.WebControls.Button btn_Lookup;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox tb_Description;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tb_Cost;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox tb_ItemQuantity;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox tb_headerComments;
        protected global::System.Web.UI.WebControls.Button btn_AdjustItem;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView DetailsGrid;
        protected global::System.Web.UI.WebControls.HiddenField HiddenAdjustmentDone;
        protected global::System.Web.UI.WebControls.Button btnCompleteAdjustments;
        protected global::System.Web.UI.WebControls.Button toInventory;
    }
}
