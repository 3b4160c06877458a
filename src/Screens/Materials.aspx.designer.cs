namespace PelneTo.Screens
{
    public partial class Materials
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtUnit;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox txtCost;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.CheckBox chkDiscontinued;
        protected global::System.Web.UI.WebControls.Button btn_AddMaterial;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView MaterialsGrid;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_Materials;
        protected global::System.Web.UI.WebControls.Button toInventory;
    }
}
