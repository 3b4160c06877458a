using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PelneTo
{
    /// <summary>
    /// Mono's SqlDataSource runs an empty SelectCommand and throws, where .NET's returns no data.
    /// Web.config maps every asp:SqlDataSource to this class so that the pages, which bind grids
    /// before their search has set a command, behave as they do on .NET.
    /// </summary>
    public class EmptySelectSqlDataSource : SqlDataSource
    {
        protected override SqlDataSourceView CreateDataSourceView(string viewName)
        {
            return new View(this, viewName, Context);
        }

        private class View : SqlDataSourceView
        {
            public View(SqlDataSource owner, string name, HttpContext context) : base(owner, name, context) { }

            protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
            {
                return string.IsNullOrEmpty(SelectCommand) ? null : base.ExecuteSelect(arguments);
            }

            // Mono loads saved parameters (those a page added in code) into collections it makes only when
            // first asked for, and throws NullReferenceException on postback: ask for them first, as .NET has them.
            protected override void LoadViewState(object savedState)
            {
                var made = new object[] { DeleteParameters, FilterParameters, InsertParameters, SelectParameters, UpdateParameters };
                base.LoadViewState(savedState);
            }
        }
    }
}
