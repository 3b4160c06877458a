namespace PelneTo.Screens
{
    public partial class InventoryDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.GridView InventoryDetailGrid;
        protected global::System.Web.UI.WebControls.Button btn_ToInventory;
    }
}
