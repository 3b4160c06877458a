namespace PelneTo.Screens
{
    public partial class AddEditProductionEntry
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button toLanding;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.DropDownList dd_Warehouse;
        protected global::System.Web.UI.WebControls.SqlDataSource sds_Warehouse;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox txtProductionDate;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox txtCode;
        protected global::System.Web.UI.WebControls.Button btnLookUp;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::System.Web.UI.WebControls.TextBox txtMeasure;
        protected global::System.Web.UI.WebControls.Label Label13;
        protected global::System.Web.UI.WebControls.TextBox txtWeight;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.DropDownList ddEmployee;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.TextBox txtCostPerHour;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox txtNumberOfProducts;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox txtActualTimeTaken;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.DropDownList dd_Materials;
        protected global::System.Web.UI.WebControls.Label Label19;
        protected global::System.Web.UI.WebControls.TextBox txtMaterialQuantity;
        protected global::System.Web.UI.WebControls.Button txtAddMaterial;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView MaterialsGrid;
        protected global::System.Web.UI.WebControls.Label Label17;
        protected global::System.Web.UI.WebControls.TextBox txtLabourCost;
        protected global::System.Web.UI.WebControls.Label Label18;
        protected global::System.Web.UI.WebControls.TextBox txtMaterialCost;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.TextBox txtTotalCost;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::System.Web.UI.WebControls.TextBox txtCostPerItem;
        protected global::System.Web.UI.WebControls.Label Label14;
        protected global::System.Web.UI.WebControls.TextBox txtNotes;
        protected global::System.Web.UI.WebControls.HiddenField HiddenEntryID;
        protected global::System.Web.UI.WebControls.HiddenField HiddenProductID;
        protected global::System.Web.UI.WebControls.HiddenField HiddenEditIndex;
        protected global::System.Web.UI.WebControls.HiddenField HiddenMaterialCost;
        protected global::System.Web.UI.WebControls.HiddenField HiddenLabourCost;
        protected global::System.Web.UI.WebControls.Button btnAddNewProductionEntry;
        protected global::System.Web.UI.WebControls.Button btnClearFields;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_ProductionEntry;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView EntryGrid;
        protected global::System.Web.UI.WebControls.Button btnBackToProductionOrders;
    }
}
