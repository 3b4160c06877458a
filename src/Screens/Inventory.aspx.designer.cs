namespace PelneTo.Screens
{
    public partial class Inventory
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button toLanding;
        protected global::System.Web.UI.WebControls.Button toAdjustments;
        protected global::System.Web.UI.WebControls.Button toTransfers;
        protected global::System.Web.UI.WebControls.Button AddWarehouse;
        protected global::System.Web.UI.WebControls.Button toMaterials;
        protected global::System.Web.UI.WebControls.Button btnLoans;
        protected global::System.Web.UI.WebControls.Button btnReturns;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox txt_ItemCode;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtDesc;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.DropDownList dd_Warehouse;
        protected global::System.Web.UI.WebControls.Button btn_Search;
        protected global::System.Web.UI.WebControls.Button btnExportToExcel;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_Warehouse;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_Inventory;
        protected global::System.Web.UI.WebControls.GridView InventoryGrid;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.Button btnAddEntryToInventoryTable;
        protected global::System.Web.UI.WebControls.Label LblInventoryEntryStatus;
        protected global::System.Web.UI.WebControls.TextBox txtInventoryEntryStatus;
    }
}
