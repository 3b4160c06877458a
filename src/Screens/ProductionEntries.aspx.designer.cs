namespace PelneTo.Screens
{
    public partial class ProductionEntries
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Button toLanding;

        protected global::System.Web.UI.WebControls.Button btnAddNewProductionEntry;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox txtEntryNumber;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.DropDownList dd_Warehouse;

        protected global::System.Web.UI.WebControls.SqlDataSource sds_Warehouse;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.TextBox txtEntryDateStart;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.TextBox txtEntryDateEnd;

        protected global::System.Web.UI.WebControls.Button btnSearch;

        protected global::System.Web.UI.WebControls.SqlDataSource SQL_ProductionEntry;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.GridView ProductionEntryGrid;
    }
}
