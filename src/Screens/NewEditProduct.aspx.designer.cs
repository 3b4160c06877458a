namespace PelneTo.Screens
{
    public partial class NewEditProduct
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button toLanding;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tb_Code;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.FileUpload ImgUpload;
        protected global::System.Web.UI.WebControls.Label UploadStatusLabel;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tb_Description;
        protected global::System.Web.UI.WebControls.Image ProductImage;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox txtMeasure;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox txtWeight;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox txtTimeEstimate;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.TextBox txtLabourCharge;
        protected global::System.Web.UI.WebControls.Label LblLabourCost;
        protected global::System.Web.UI.WebControls.Label LblLabourCostValue;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.DropDownList dd_Materials;
        protected global::System.Web.UI.WebControls.SqlDataSource sds_Materials;
        protected global::System.Web.UI.WebControls.Label Label19;
        protected global::System.Web.UI.WebControls.TextBox txtQuantity;
        protected global::System.Web.UI.WebControls.Button txtAddMaterial;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView MaterialsGrid;
        protected global::System.Web.UI.WebControls.Label Label13;
        protected global::System.Web.UI.WebControls.TextBox txtWholesalePrice;
        protected global::System.Web.UI.WebControls.Label Label14;
        protected global::System.Web.UI.WebControls.TextBox txtRetailPrice;
        protected global::System.Web.UI.WebControls.Label Label15;
        protected global::System.Web.UI.WebControls.TextBox txtConsignmentPrice;
        protected global::System.Web.UI.WebControls.Label Label16;
        protected global::System.Web.UI.WebControls.TextBox txtPrice1;
        protected global::System.Web.UI.WebControls.Label Label17;
        protected global::System.Web.UI.WebControls.TextBox txtPrice2;
        protected global::System.Web.UI.WebControls.Label Label18;
        protected global::System.Web.UI.WebControls.TextBox txtPrice3;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.TextBox txtEstimatedCost;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox txtFinalCost;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::System.Web.UI.WebControls.TextBox txtAlertCount;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::System.Web.UI.WebControls.DropDownList DDStatus;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView PriceHistoryGrid;
        protected global::System.Web.UI.WebControls.HiddenField HiddenProductID;
        protected global::System.Web.UI.WebControls.HiddenField HiddenMaterialCost;
        protected global::System.Web.UI.WebControls.HiddenField HiddenLabourCost;
        protected global::System.Web.UI.WebControls.HiddenField HiddenEstimatedCost;
        protected global::System.Web.UI.WebControls.Button AddNew;
        protected global::System.Web.UI.WebControls.Button Cancel;
    }
}
