namespace PelneTo.Screens
{
    public partial class NewLoan
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Button toLanding;

        protected global::System.Web.UI.WebControls.Label Label11;

        protected global::System.Web.UI.WebControls.DropDownList dd_Customer;

        protected global::System.Web.UI.WebControls.SqlDataSource sds_Customer;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.DropDownList dd_Warehouse;

        protected global::System.Web.UI.WebControls.SqlDataSource SQL_Warehouse;

        protected global::System.Web.UI.WebControls.Label Label6;

        protected global::System.Web.UI.WebControls.TextBox TxtLoanDate;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.TextBox txtNotes;

        protected global::System.Web.UI.WebControls.Label Label7;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox txtCode;

        protected global::System.Web.UI.WebControls.Button btnLookUp;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.TextBox tb_ItemDesc;

        protected global::System.Web.UI.WebControls.Label Label14;

        protected global::System.Web.UI.WebControls.TextBox tb_ItemQuantity;

        protected global::System.Web.UI.WebControls.Button btn_AddItem;

        protected global::System.Web.UI.WebControls.SqlDataSource SQL_LoanDetail;

        protected global::System.Web.UI.WebControls.Panel Panel2;

        protected global::System.Web.UI.WebControls.GridView DetailsGrid;

        protected global::System.Web.UI.WebControls.HiddenField HiddenLoanCompleted;

        protected global::System.Web.UI.WebControls.HiddenField HiddenPriceList;

        protected global::System.Web.UI.WebControls.HiddenField HiddenCustomerId;

        protected global::System.Web.UI.WebControls.Button btnCompleteLoan;

        protected global::System.Web.UI.WebControls.Button btnToLoans;

        protected global::System.Web.UI.WebControls.Label LblLoanNumber;
    }
}
