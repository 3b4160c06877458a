namespace PelneTo.Screens
{
    public partial class LogIn
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TheBody;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tb_UserName;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tb_Password;
        protected global::System.Web.UI.WebControls.Button btn_LogIn;
    }
}
