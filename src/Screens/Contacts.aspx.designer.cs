namespace PelneTo.Screens
{
    public partial class Contacts
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TheBody;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button toLanding;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tb_FirstName;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox tb_LastName;
        protected global::System.Web.UI.WebControls.Button Search;
        protected global::System.Web.UI.WebControls.SqlDataSource SQL_Contacts;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView CustomersGrid;
        protected global::System.Web.UI.WebControls.Button AddNew2;
    }
}
