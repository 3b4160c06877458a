namespace PelneTo.Screens
{
    public partial class NewEditEmployee
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button toLanding;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tb_EmployeeFirstName;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tb_EmployeeLastName;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox tb_UserName;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox tb_Password;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox txtSalary;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.CheckBox chkAdmin;
        protected global::System.Web.UI.WebControls.HiddenField HiddenPassedID;
        protected global::System.Web.UI.WebControls.Button AddNew;
        protected global::System.Web.UI.WebControls.Button Cancel2;
    }
}
