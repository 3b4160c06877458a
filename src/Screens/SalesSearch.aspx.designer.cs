namespace PelneTo.Screens
{
    public partial class SalesSearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Button toLanding;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox tb_ItemNo;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.TextBox tb_ItemDesc;

        protected global::System.Web.UI.WebControls.SqlDataSource sds_Warehouse;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.DropDownList DD_Warehouse;

        protected global::System.Web.UI.WebControls.SqlDataSource sds_employee;

        protected global::System.Web.UI.WebControls.Label Label5;

        protected global::System.Web.UI.WebControls.DropDownList DD_Employees;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.TextBox tb_DateStart;

        protected global::System.Web.UI.WebControls.Label Label6;

        protected global::System.Web.UI.WebControls.TextBox tb_DateEnd;

        protected global::System.Web.UI.WebControls.Label Label7;

        protected global::System.Web.UI.WebControls.DropDownList dd_Customer;

        protected global::System.Web.UI.WebControls.SqlDataSource sds_Customer;

        protected global::System.Web.UI.WebControls.Label Label8;

        protected global::System.Web.UI.WebControls.TextBox txtInvoice;

        protected global::System.Web.UI.WebControls.Button Search;

        protected global::System.Web.UI.WebControls.SqlDataSource SQL_SaleDetail;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.GridView SaleDetailGrid;
    }
}
