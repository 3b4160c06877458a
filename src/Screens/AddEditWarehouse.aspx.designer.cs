namespace PelneTo.Screens
{
    public partial class AddEditWarehouse
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tb_Location;
        protected global::System.Web.UI.WebControls.CheckBox chkHQ;
        protected global::System.Web.UI.WebControls.CheckBox chkProductionFacility;
        protected global::System.Web.UI.WebControls.Button btn_AddWarehouse;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_Warehouses;
        protected global::System.Web.UI.WebControls.GridView WarehousesGrid;
        protected global::System.Web.UI.WebControls.Button toInventory;
    }
}
