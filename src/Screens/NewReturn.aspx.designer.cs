namespace PelneTo.Screens
{
    public partial class NewReturn
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form2;
        protected global::System.Web.UI.WebControls.Button toLanding;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::System.Web.UI.WebControls.DropDownList dd_Customer;
        protected global::System.Web.UI.WebControls.SqlDataSource sds_Customer;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox txtLoanNumber;
        protected global::System.Web.UI.WebControls.Button btn_AddItem;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.DropDownList dd_Warehouse;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_Warehouse;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.DropDownList DDPaymentType;
        protected global::System.Web.UI.WebControls.SqlDataSource PaymentTypeDataSource;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.DropDownList DDPaymentStatus;
        protected global::System.Web.UI.WebControls.SqlDataSource PaymentStatusDataSource;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox txtChequeReceivedDate;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox txtChequeNumber;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.TextBox TxtReturnDate;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.TextBox txtSaleDate;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox txtSaleNotes;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox txtReturnNotes;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_ReturnDetail;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView DetailsGrid;
        protected global::System.Web.UI.WebControls.HiddenField HiddenReturnCompleted;
        protected global::System.Web.UI.WebControls.HiddenField HiddenPriceList;
        protected global::System.Web.UI.WebControls.HiddenField HiddenCustomerId;
        protected global::System.Web.UI.WebControls.HiddenField HiddenWarehouseID;
        protected global::System.Web.UI.WebControls.Button btnCompleteReturn;
        protected global::System.Web.UI.WebControls.Button btnToReturns;
    }
}
