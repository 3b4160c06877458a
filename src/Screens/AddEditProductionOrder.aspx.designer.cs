namespace PelneTo.Screens
{
    public partial class AddEditProductionOrder
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox txtProductCode;
        protected global::System.Web.UI.WebControls.Button btnLookUp;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox tb_ProductDescription;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox txtMeasure;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox tb_ProductQuantity;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.TextBox txtNotes;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.Label LblProductionOrderNumber;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView DetailsGrid;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.DropDownList dd_Warehouse;
        protected global::System.Web.UI.WebControls.HiddenField HiddenOrdersPlaced;
        protected global::System.Web.UI.WebControls.HiddenField HiddenProductID;
        protected global::System.Web.UI.WebControls.Button btnMakeProductionOrder;
        protected global::System.Web.UI.WebControls.Button toOrders;
        protected global::System.Web.UI.WebControls.Label LblCreatedPONumber;
    }
}
