namespace PelneTo.Screens
{
    public partial class ProductionReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Button toLanding;

        protected global::System.Web.UI.WebControls.Label LblProductionNumber;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.Label LblLabourHours;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Label LblLabourCost;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.Label LblMaterialCost;

        protected global::System.Web.UI.WebControls.Label Label6;

        protected global::System.Web.UI.WebControls.Label LblTotalCost;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.SqlDataSource SQL_ProductionOrderReport;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.GridView MaterialsGrid;

        protected global::System.Web.UI.WebControls.Button btnBackToProductionOrders;
    }
}
